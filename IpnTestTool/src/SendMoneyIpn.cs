/*
 * Extends Ipn with auction details for a money-sent notification, setting the transaction type at
 * construction and otherwise storing each value unvalidated for editing in a property grid.
 */
using System;
using System.ComponentModel;

namespace IpnTestTool
{
    public class SendMoneyIpn : Ipn
    {
        public SendMoneyIpn()
        {
            // Only the starting type is set here; txn_type stays writable, so a caller can still
            // change it after construction.
            this.txn_type = TxnType.send_money;
        }

        private string _auction_buyer_id;
        [Category("Auction")]
        [Description("The customers auction id")]
        public string auction_buyer_id
        {
            get { return _auction_buyer_id; }
            set { _auction_buyer_id = value; }
        }

        /// <summary>
        /// Left uninitialized, so the closing date starts at DateTime.MinValue until it is set.
        /// </summary>
        private DateTime _auction_closing_date;
        [Category("Auction")]
        [Description("Closing date of the auction")]
        [TypeConverter(typeof(IpnDateTimeConverter))]
        public DateTime auction_closing_date
        {
            get { return _auction_closing_date; }
            set { _auction_closing_date = value; }
        }

        private int _auction_multi_item;
        [Category("Auction")]
        [Description("The number of items purchased in multi-item auction payments")]
        public int auction_multi_item
        {
            get { return _auction_multi_item; }
            set { _auction_multi_item = value; }
        }

        private bool _for_auction;
        [Category("Auction")]
        [Description("Is this an auction payment")]
        public bool for_auction
        {
            get { return _for_auction; }
            set { _for_auction = value; }
        }
    }
}
