/*
 * Extends Ipn with the fields of a recurring-payment notification: item identity, trial and
 * regular periods and amounts, recurrence flags, generated credentials and subscriber dates. The
 * constructor sets the transaction type to a subscription payment, and every field is a plain
 * get/set property annotated for a property grid. GenerateIDs and LoadSampleData each run the base
 * version first and then fill in the subscription-specific values. As a result, the three
 * subscription dates set by GenerateIDs all derive from one timestamp taken after the base version
 * returns.
 */
using System;
using System.ComponentModel;

namespace IpnTestTool
{
    public class SubscriptionIpn : Ipn
    {
        private string _item_number;
        private string _item_name;

        private string _period1;
        private string _period2;
        private string _period3;
        private bool _recurring;
        private bool _reattempt;
        private int _recur_times;

        private string _username;
        private string _password;

        private string _subscr_id;
        /// <summary>
        /// Each initializer reads the clock separately while the object is built, so these two
        /// dates can differ slightly; GenerateIDs later aligns them to a single value.
        /// </summary>
        private DateTime _subscr_date = DateTime.UtcNow;
        private DateTime _subscr_effective = DateTime.UtcNow;

        /// <summary>
        /// Per their descriptions, the amount fields hold US-dollar figures and the mc_ fields the
        /// same periods in the transaction currency; nothing here links or converts between the two
        /// sets.
        /// </summary>
        private decimal _amount1 = 0.00m;
        private decimal _amount2 = 0.00m;
        private decimal _amount3 = 0.00m;

        private decimal _mc_amount1 = 0.00m;
        private decimal _mc_amount2 = 0.00m;
        private decimal _mc_amount3 = 0.00m;

        /// <summary>
        /// Starts two days after construction time, and GenerateIDs recomputes it the same way from
        /// subscr_date.
        /// </summary>
        private DateTime _retry_at = DateTime.UtcNow.AddDays(2);

        public SubscriptionIpn()
        {
            // Only the starting type is set; txn_type stays writable, so a caller can pick another
            // type afterwards.
            this.txn_type = TxnType.subscr_payment;
        }

        [Category("Subscription")]
        [Description("Item number for the subscription")]
        public string item_number
        {
            get { return _item_number; }
            set { _item_number = value; }
        }

        [Category("Subscription")]
        [Description("Name of the subscription")]
        public string item_name
        {
            get { return _item_name; }
            set { _item_name = value; }
        }

        [Category("Subscription")]
        [Description("Start date or cancellation date for the subscription")]
        [TypeConverter(typeof(IpnDateTimeConverter))]
        public DateTime subscr_date
        {
            get { return _subscr_date; }
            set { _subscr_date = value; }
        }

        [Category("Subscription")]
        [Description("Date when the subscription will be effective")]
        [TypeConverter(typeof(IpnDateTimeConverter))]
        public DateTime subscr_effective
        {
            get { return _subscr_effective; }
            set { _subscr_effective = value; }
        }

        /// <summary>
        /// Periods are free text such as '4 D' and are stored unparsed, so a malformed interval is
        /// accepted as it is.
        /// </summary>
        [Category("Subscription")]
        [Description("Trial subscription interval in days, weeks, months, years eg '4 D'")]
        [DefaultValue(null)]
        public string period1
        {
            get { return _period1; }
            set { _period1 = value; }
        }

        [Category("Subscription")]
        [Description("Trial subscription interval in days, weeks, months, years eg '4 D'")]
        [DefaultValue(null)]
        public string period2
        {
            get { return _period2; }
            set { _period2 = value; }
        }

        [Category("Subscription")]
        [Description("Regular subscription interval in days, weeks, months, years eg '4 D'")]
        [DefaultValue(null)]
        public string period3
        {
            get { return _period3; }
            set { _period3 = value; }
        }

        [Category("Subscription")]
        [Description("Amount of payment for trial period 1 for USD payments; otherwise blank")]
        [DefaultValue(typeof(decimal), "0.00")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal amount1
        {
            get { return _amount1; }
            set { _amount1 = value; }
        }

        [Category("Subscription")]
        [Description("Amount of payment for trial period 2 for USD payments; otherwise blank")]
        [DefaultValue(typeof(decimal), "0.00")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal amount2
        {
            get { return _amount2; }
            set { _amount2 = value; }
        }

        [Category("Subscription")]
        [Description("Amount of payment for trial period 3 for USD payments; otherwise blank")]
        [DefaultValue(typeof(decimal), "0.00")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal amount3
        {
            get { return _amount3; }
            set { _amount3 = value; }
        }

        [Category("Subscription")]
        [Description("Amount of payment for trial period 1 in the specified currency")]
        [DefaultValue(typeof(decimal), "0.00")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal mc_amount1
        {
            get { return _mc_amount1; }
            set { _mc_amount1 = value; }
        }

        [Category("Subscription")]
        [Description("Amount of payment for trial period 2 in the specified currency")]
        [DefaultValue(typeof(decimal), "0.00")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal mc_amount2
        {
            get { return _mc_amount2; }
            set { _mc_amount2 = value; }
        }

        [Category("Subscription")]
        [Description("Amount of payment for trial period 3 in the specified currency")]
        [DefaultValue(typeof(decimal), "0.00")]
        [TypeConverter(typeof(IpnDecimalConverter))]
        public decimal mc_amount3
        {
            get { return _mc_amount3; }
            set { _mc_amount3 = value; }
        }

        [Category("Subscription")]
        [Description("Indicates whether regular rate recurs")]
        [DefaultValue(false)]
        public bool recurring
        {
            get { return _recurring; }
            set { _recurring = value; }
        }

        [Category("Subscription")]
        [Description("Indicates whether reattempts should occur upon payment failures")]
        [DefaultValue(false)]
        public bool reattempt
        {
            get { return _reattempt; }
            set { _reattempt = value; }
        }

        [Category("Subscription")]
        [Description("Date PayPal will retry a failed subscription payment")]
        [DefaultValue(typeof(DateTime), "00:00:00 Jan 01, 0001")]
        [TypeConverter(typeof(IpnDateTimeConverter))]
        public DateTime retry_at
        {
            get { return _retry_at; }
            set { _retry_at = value; }
        }

        /// <summary>
        /// Zero both as the field's initial value and as the declared default, so an untouched
        /// count shows as default in a grid.
        /// </summary>
        [Category("Subscription")]
        [Description("The number of payment installments that will occur at the regular rate")]
        [DefaultValue(0)]
        public int recur_times
        {
            get { return _recur_times; }
            set { _recur_times = value; }
        }

        [Category("Subscription")]
        [Description("Username generated by PayPal and given to subscriber")]
        [DefaultValue(null)]
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }

        [Category("Subscription")]
        [Description("Password generated by PayPal and given to subscriber")]
        [DefaultValue(null)]
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }

        [Category("Subscription")]
        [Description("ID generated by PayPal for the subscriber.")]
        [DefaultValue(null)]
        public string subscr_id
        {
            get { return _subscr_id; }
            set { _subscr_id = value; }
        }

        /// <summary>
        /// Refreshes identifiers and dates for a new simulated subscription, running the base ID
        /// generation before touching subscription fields.
        /// </summary>
        public override void GenerateIDs()
        {
            base.GenerateIDs();
            // An ID that is already set, for example one typed in by the user, is kept; only a
            // null ID gets a newly generated one.
            if (subscr_id == null)
            {
                subscr_id = "S-" + Ipn.GenerateRandomID(17, false);
            }
            // Unlike subscr_id, the dates are always overwritten. subscr_date is read back for the
            // other two so all three share one timestamp: a subscr_date of 10:00 UTC gives a
            // subscr_effective of 10:00 that same day and a retry_at of 10:00 two days later.
            subscr_date = DateTime.UtcNow;
            subscr_effective = subscr_date;
            retry_at = subscr_date.AddDays(2);
        }

        /// <summary>
        /// Base sample data is loaded first, so these subscription values override whatever the
        /// base version assigned to the same members.
        /// </summary>
        public override void LoadSampleData()
        {
            base.LoadSampleData();
            this.item_name = "Sample Authenticated Product";
            this.item_number = "SAP";
            // mc_gross is inherited from Ipn; 120.00 is the sample gross payment used for a
            // subscription.
            this.mc_gross = 120.00m;
        }
    }
}
