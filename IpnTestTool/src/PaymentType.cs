namespace IpnTestTool
{
  /// <summary>
  /// Is an eCheck being used to fund the payment or directly against the
  /// payers balance.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(IpnTestTool.IpnEnumConverter))]
  public enum PaymentType
  {
    /// <summary>
    /// echeck is the zero value, so an unset PaymentType means echeck.
    /// </summary>
    echeck,
    instant
  }

  /// <summary>
  /// The current status of the payment
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(IpnTestTool.IpnEnumConverter))]
  public enum PaymentStatus
  {
    /// <summary>
    /// Completed is the zero value and so the default status; reordering members changes that
    /// default.
    /// </summary>
    Completed,
    Pending,
    Canceled_Reversal,
    Failed,
    Denied,
    Expired,
    Refunded,
    Reversed,
    Voided,
    Processed,
  }

  /// <summary>
  /// Address Status of the payer
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(IpnTestTool.IpnEnumConverter))]
  public enum AddressStatus
  {
    /// <summary>
    /// confirmed is the zero value, so an unset AddressStatus reads as confirmed.
    /// </summary>
    confirmed,
    unconfirmed
  }

  /// <summary>
  /// Status of the payer account
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(IpnTestTool.IpnEnumConverter))]
  public enum PayerStatus
  {
    /// <summary>
    /// verified is the zero value, so an unset PayerStatus reads as verified.
    /// </summary>
    verified,
    unverified
  }
}
