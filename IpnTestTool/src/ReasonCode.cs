namespace IpnTestTool
{
  /// <summary>
  /// Reason for the current status of the payment
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(IpnTestTool.IpnEnumConverter))]
  public enum PendingReason
  {
    /// <summary>
    /// none is kept first so an unset PendingReason means no reason is given.
    /// </summary>
    none,
    address,
    authorization,
    echeck,
    intl,
    multi_dash_currency,
    unilateral,
    upgrade,
    verify,
    other
  }

  /// <summary>
  /// Reason for the reversal if the payment status is Reversed
  /// Only appliable to U.S. accounts
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(IpnTestTool.IpnEnumConverter))]
  public enum ReasonCode
  {
    /// <summary>
    /// none is kept first so an unset ReasonCode means no reversal reason.
    /// </summary>
    none,
    chargeback,
    guarantee,
    buyer_dash_complaint,
    refund,
    other
  }
}
