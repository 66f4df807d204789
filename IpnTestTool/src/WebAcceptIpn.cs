using System.ComponentModel;


namespace IpnTestTool
{
  /// <summary>
  /// This is the Web Accept IPN specific properties
  /// </summary>
  public class WebAcceptIpn : Ipn
  {
    //=========================================================================
    // Fields
    //=========================================================================
    private decimal _shipping = 0.00M;
    /// <summary>
    /// String fields start as null. Fields marked DefaultValue(null) show as unchanged in the
    /// property editor while null, and a reset puts them back to null. custom, item_number and
    /// item_name have no DefaultValue, so the editor has no default to compare them with.
    /// </summary>
    private string _custom;
    private string _invoice;
    private string _memo;
    private string _item_number;
    private string _item_name;
    /// <summary>
    /// A single item purchase starts with a quantity of 1. There is no DefaultValue, so the editor
    /// cannot reset it back to 1.
    /// </summary>
    private int _quantity = 1;
    private string _option_name1;
    private string _option_name2;
    private string _option_selection1;
    private string _option_selection2;

    //=========================================================================
    // Constructors
    //=========================================================================
    public WebAcceptIpn() : base()
    {
      // This runs after the base constructor, so it replaces any transaction type the base set.
      txn_type = TxnType.web_accept;
    }

    //=========================================================================
    // Payment Properties
    //=========================================================================
    /// <summary>
    /// The total shipping fee associated with the purchase
    /// </summary>
    [Category("Payment")]
    [Description("The total shipping fee associated with the purchase")]
    [TypeConverter(typeof(IpnTestTool.IpnDecimalConverter))]
    public decimal shipping
    {
      // No range check is made, so a negative shipping fee is accepted. The value starts at 0.00.
      get { return _shipping; }
      set { _shipping = value; }
    }

    //=========================================================================
    // Web Accept Properties
    //=========================================================================
    /// <summary>
    /// Custom pass through information
    /// </summary>
    [Category("Web Accept")]
    [Description("Custom pass through information")]
    public string custom
    {
      get { return _custom; }
      set { _custom = value; }
    }

    /// <summary>
    /// Passthrough variable used to identify your Invoice Number for
    /// this purchase
    /// </summary>
    [Category("Web Accept")]
    [Description("Passthrough variable used to identify your Invoice Number for this purchase")]
    [DefaultValue(null)]
    public string invoice
    {
      get { return _invoice; }
      set { _invoice = value; }
    }

    /// <summary>
    /// Memo entered by the customer in PayPal note field
    /// </summary>
    [Category("Web Accept")]
    [Description("Memo entered by the customer in PayPal note field")]
    [DefaultValue(null)]
    public string memo
    {
      get { return _memo; }
      set { _memo = value; }
    }

    /// <summary>
    /// Item number for single item purchase
    /// </summary>
    [Category("Web Accept")]
    [Description("Item number for single item purchase")]
    public string item_number
    {
      get { return _item_number; }
      set { _item_number = value; }
    }

    /// <summary>
    /// Item name for single item purchase
    /// </summary>
    [Category("Web Accept")]
    [Description("Item name for single item purchase")]
    public string item_name
    {
      get { return _item_name; }
      set { _item_name = value; }
    }

    /// <summary>
    /// Item quantity for single item purchase
    /// </summary>
    [Category("Web Accept")]
    [Description("Item quantity for single item purchase")]
    public int quantity
    {
      // Any int is stored as given, so zero or negative quantities reach the notice unchanged.
      get { return _quantity; }
      set { _quantity = value; }
    }

    /// <summary>
    /// Name of the first user selectable option for single
    /// item purchases
    /// </summary>
    [Category("Web Accept")]
    [Description("Name of the first user selectable option for single item purchases")]
    [DefaultValue(null)]
    public string option_name1
    {
      // Option names and selections are stored separately. Nothing here requires option_selection1
      // to be set when option_name1 is.
      get { return _option_name1; }
      set { _option_name1 = value; }
    }

    /// <summary>
    /// Name of the second user selectable option for single
    /// item purchases
    /// </summary>
    [Category("Web Accept")]
    [Description("Name of the second user selectable option for single item purchases")]
    [DefaultValue(null)]
    public string option_name2
    {
      // The same holds for the second pair, and either pair can be filled without the other.
      get { return _option_name2; }
      set { _option_name2 = value; }
    }

    /// <summary>
    /// Customers selection for the first option for single
    /// item purchases
    /// </summary>
    [Category("Web Accept")]
    [Description("Customers selection for the first option for single item purchases")]
    [DefaultValue(null)]
    public string option_selection1
    {
      get { return _option_selection1; }
      set { _option_selection1 = value; }
    }

    /// <summary>
    /// Customers selection for the second option for single
    /// item purchases
    /// </summary>
    [Category("Web Accept")]
    [Description("Customers selection for the second option for single item purchases")]
    [DefaultValue(null)]
    public string option_selection2
    {
      get { return _option_selection2; }
      set { _option_selection2 = value; }
    }
  }
}
