/*
 * Holds the server's configuration as public fields that XmlSerializer fills. A field whose
 * element is absent from the XML keeps its initializer. Load reads and parses the file again on
 * every call; nothing is cached.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml.Serialization;

/// <summary>
/// The IPN server's settings, read from App_Data/Settings.xml under the site's root
/// </summary>
public class Settings {
    public List<PurchaseItem> PurchaseItems = new List<PurchaseItem>();
    public string Currency = "USD";
    public string PayPalEmail;
    public string PayPalUrl = "https://www.paypal.com/cgi-bin/webscr";
    public string PayPalSandboxUrl = "https://www.sandbox.paypal.com/cgi-bin/webscr";
    public bool AllowTestPost = false;
    public bool VerifyPost = true;
    public bool CheckRepeatTransactions = true;
    public bool IncrementSerialNumbers = true;
    public string MailServer = "localhost";
    public int SmtpPort = 25;
    public bool SmtpUseSSL = false;
    public string SmtpUserName;
    public string SmtpPassword;
    public string PurchaseFromEmail;
    public string NotificationFromEmail;
    public string NotificationToEmail;

    public static Settings Load() {
        // HttpRuntime.AppDomainAppPath only makes sense inside an ASP.NET application, and a
        // missing file makes the StreamReader constructor throw.
        string file = Path.Combine(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data"), "Settings.xml");
        using (StreamReader reader = new StreamReader(file)) {
            return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(reader);
        }
    }
}
