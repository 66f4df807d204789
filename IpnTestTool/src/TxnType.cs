namespace IpnTestTool
{
  /// <summary>
  /// Which type of transaction generated this IPN
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(IpnTestTool.IpnEnumConverter))]
  public enum TxnType
  {
    /// <summary>
    /// cart is the zero value; derived notices such as WebAcceptIpn assign their own type in the
    /// constructor.
    /// </summary>
    cart,
    send_money,  
    web_accept,
    subscr_failed,
    subscr_cancel,
    subscr_payment,
    subscr_signup,
    subscr_eot,
    subscr_modify
  }
}
