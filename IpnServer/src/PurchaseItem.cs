using System;
using Infralution.Licensing;

/// <summary>
/// An item that can be bought, as the settings describe it
/// </summary>
public class PurchaseItem {
    public string Name;
    public string ItemNumber;
    public decimal CostPerUnit;
    public bool IsUpgrade;
    /// <summary>Item number of the item that buying this one delivers, if any</summary>
    public string PackagePurchaseItem;
    public int PackageQuantity = 1;
    /// <summary>Item number of an item that the cart must hold too, if any</summary>
    public string PrerequisitePurchaseItem;
    public string EmailTemplate;
    /// <summary>No license keys are generated for the item when this is null</summary>
    public string LicensePassword;
    public int KeyStrength = 7;
    public string ProductInfo;
    public bool IncludeProductInfoChecksum;
    public TextEncoding TextEncoding = TextEncoding.Base32;
    public string SerialFile;
    public string DownloadPassword;
    public string DownloadLocation;
    /// <summary>Type name ("Namespace.Class, Assembly") of the item's custom module, if any</summary>
    public string CustomGenerator;

    /// <summary>
    /// Creates the item's custom module, or gives null if the item names none
    /// </summary>
    public ICustomGenerator GetCustomGenerator() {
        if (string.IsNullOrEmpty(CustomGenerator)) {
            return null;
        }
        return (ICustomGenerator)Activator.CreateInstance(Type.GetType(CustomGenerator, true));
    }
}
