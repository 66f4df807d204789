/*
 * Models a cart notification for the test tool: a list of items plus cart-wide shipping and
 * handling, shown in a property grid through the attributes. CalculatePaymentData sums the items
 * into the cart totals before the base class runs. GetPostData appends each item's fields after
 * the base fields. The totals aren't kept in step with the list, so after items change
 * CalculatePaymentData must run again before posting.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace IpnTestTool
{
    /// <summary>
    /// Shopping cart payment notification: the items bought and the totals calculated from them
    /// </summary>
    public class CartIpn : Ipn
    {
        private List<CartItem> _items = new List<CartItem>();
        private int _num_cart_items;
        private decimal _mc_shipping = 0.00m;
        private decimal _mc_handling = 0.00m;

        public CartIpn()
        {
            // Set here so every instance posts as a cart without the user choosing it.
            this.txn_type = TxnType.cart;
        }

        [Category("Cart")]
        [Description("The items in the shopping cart")]
        public List<CartItem> items
        {
            get { return _items; }
            set { _items = value; }
        }

        [Category("Cart")]
        [Description("Number of items in the shopping cart")]
        public int num_cart_items
        {
            get { return _num_cart_items; }
            set { _num_cart_items = value; }
        }

        [Category("Payment")]
        [Description("The total shipping fee for the cart")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal mc_shipping
        {
            get { return _mc_shipping; }
            set { _mc_shipping = value; }
        }

        [Category("Payment")]
        [Description("The total handling fee for the cart")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal mc_handling
        {
            get { return _mc_handling; }
            set { _mc_handling = value; }
        }

        /// <summary>
        /// Totals the items: their count, tax, shipping and handling, and the gross paid for them
        /// </summary>
        public override void CalculatePaymentData()
        {
            num_cart_items = items.Count;
            // Zeroing first keeps a second run from adding onto the first. Any shipping or
            // handling typed at cart level is replaced by the items' sum.
            tax = mc_shipping = mc_handling = mc_gross = 0.00m;
            foreach (CartItem item in items)
            {
                tax += item.tax;
                mc_shipping += item.mc_shipping;
                mc_handling += item.mc_handling;
                // The gross includes each item's fees: an item of 100.00 with tax 5.00 and
                // shipping 2.00 adds 107.00. The sample data, with no fees, totals 125.00.
                mc_gross += item.mc_gross + item.tax + item.mc_shipping + item.mc_handling;
            }
            // Called last so the base class works with the totals just computed.
            base.CalculatePaymentData();
        }

        public override void LoadSampleData()
        {
            // Base data first, then the item list is rebuilt; the addon keeps CartItem's default
            // quantity.
            base.LoadSampleData();
            items.Clear();
            CartItem widget = new CartItem();
            widget.item_number = "WID";
            widget.item_name = "Widget";
            widget.quantity = 2;
            widget.mc_gross = 100.00m;
            items.Add(widget);
            CartItem addon = new CartItem();
            addon.item_number = "ADD";
            addon.item_name = "Widget Addon";
            addon.mc_gross = 25.00m;
            items.Add(addon);
        }

        /// <summary>
        /// Posts the cart's fields followed by each item under its number
        /// </summary>
        public override string GetPostData()
        {
            StringBuilder data = new StringBuilder(base.GetPostData());
            for (int i = 0; i < items.Count; i++)
            {
                // i + 1 because the numbered fields start at 1: the item at index 0 posts with
                // suffix 1.
                AppendPostData(data, items[i], i + 1);
            }
            return data.ToString();
        }
    }
}
