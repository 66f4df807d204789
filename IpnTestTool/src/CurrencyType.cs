namespace IpnTestTool
{
  /// <summary>
  /// Payment Currency types - PayPal Currency Codes
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(IpnTestTool.IpnEnumConverter))]
  public enum CurrencyType
  {
    /// <summary>
    /// USD comes first, so an unset CurrencyType field holds USD.
    /// </summary>
    USD,
    AUD,
    CAD,
    EUR,
    GBP,
    JPY
  }
}
