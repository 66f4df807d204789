/*
 * Holds one shopping-cart line's purchase and payment values as plain get/set properties, with no
 * validation and no derived totals. The Category and Description attributes group and label each
 * property in a property grid, the class-level converter lets an instance expand in place when it
 * appears as a property of another object, and the money properties use IpnDecimalConverter for
 * their text form. Any consistency between values, such as gross against quantity, is left to the
 * caller.
 */
using System.ComponentModel;

namespace IpnTestTool
{
    /// <summary>
    /// ExpandableObjectConverter makes a grid show a CartItem as a collapsible node whose child
    /// properties can be edited one by one, rather than as a single text value.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CartItem
    {
        /// <summary>
        /// Quantity starts at 1 and each money field at zero, so a new item already stands for one
        /// unit with no charges.
        /// </summary>
        private int _quantity = 1;
        private decimal _mc_handling = 0.00m;
        private decimal _mc_shipping = 0.00m;
        private decimal _mc_gross = 0.00m;
        private decimal _tax = 0.00m;

        private string _item_number;
        [Category("Purchase")]
        [Description("Identifier of this shopping cart item")]
        public string item_number
        {
            get { return _item_number; }
            set { _item_number = value; }
        }

        private string _item_name;
        [Category("Purchase")]
        [Description("Name of this shopping cart item")]
        public string item_name
        {
            get { return _item_name; }
            set { _item_name = value; }
        }

        /// <summary>
        /// No DefaultValue is declared, so a grid has no declared default to compare this against
        /// even though it starts at 1; any int is accepted, including zero or negative values.
        /// </summary>
        [Category("Purchase")]
        [Description("Quantity of this item purchased")]
        public int quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        private string _option_name1;
        [Category("Purchase")]
        [Description("Name of the first user selectable option for this item")]
        [DefaultValue(null)]
        public string option_name1
        {
            get { return _option_name1; }
            set { _option_name1 = value; }
        }

        private string _option_name2;
        [Category("Purchase")]
        [Description("Name of the second user selectable option for this item")]
        [DefaultValue(null)]
        public string option_name2
        {
            get { return _option_name2; }
            set { _option_name2 = value; }
        }

        private string _option_selection1;
        [Category("Purchase")]
        [Description("Customers selection for the first option for this item")]
        [DefaultValue(null)]
        public string option_selection1
        {
            get { return _option_selection1; }
            set { _option_selection1 = value; }
        }

        private string _option_selection2;
        [Category("Purchase")]
        [Description("Customers selection for the second option for this item")]
        [DefaultValue(null)]
        public string option_selection2
        {
            get { return _option_selection2; }
            set { _option_selection2 = value; }
        }

        [Category("Payment")]
        [Description("The handling fee associated with this item")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal mc_handling
        {
            get { return _mc_handling; }
            set { _mc_handling = value; }
        }

        [Category("Payment")]
        [Description("The shipping fee associated with this item")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal mc_shipping
        {
            get { return _mc_shipping; }
            set { _mc_shipping = value; }
        }

        [Category("Payment")]
        [Description("The amount paid for this item")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal mc_gross
        {
            get { return _mc_gross; }
            set { _mc_gross = value; }
        }

        /// <summary>
        /// Tax is the only money property here with a DefaultValue, and because it matches the 0.00
        /// initializer, a grid treats an untouched value as the default and shows it unmodified.
        /// </summary>
        [Category("Payment")]
        [Description("The amount of tax paid on this item")]
        [DefaultValue(typeof(decimal), "0.00")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal tax
        {
            get { return _tax; }
            set { _tax = value; }
        }
    }
}
