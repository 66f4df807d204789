/// <summary>
/// A site owner's module that decides the product info of the keys for a purchase
/// </summary>
public interface ICustomGenerator {
    void GetLicenseKeyData(CustomGeneratorData data, CustomerSale customer, CustomerSale sale);
}

/// <summary>
/// What a custom module gives back: the product info, or Cancel to stop the purchase
/// </summary>
public class CustomGeneratorData {
    public string ProductInfo;
    public bool Cancel;
}

/// <summary>
/// The purchase a custom module is asked about
/// </summary>
public class CustomerSale {
    public readonly IpnData Ipn;
    public readonly PurchaseItem Item;
    public readonly short Quantity;

    public CustomerSale(IpnData ipn, PurchaseItem item, short quantity) {
        Ipn = ipn;
        Item = item;
        Quantity = quantity;
    }
}
