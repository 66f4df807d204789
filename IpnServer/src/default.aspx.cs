using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Xml;

using Infralution.Licensing;


public partial class _Default : System.Web.UI.Page {
  /// <summary>
  /// Infralution.Ipn Server License 
  /// </summary>
  private const string LICENSE_PARAMETERS = @"<LicenseParameters>
                <RSAKeyValue>
                    <Modulus>0EmB4dWimJgZgWBPrrHmLXqVvxkkQsUC3hDf6TxOykyM2iKOKr8VFUH0MHEGiOQcMuRb0CklTC97V2J0fJpqA9ljingkP3OkH+rRU7p6/da4+OSyOwYn0zr8IaVUFk5bjrQ/wOuJz1neqZyEZAj79dgxL9Q+WxfI2vXsOP7oKok=</Modulus>
                    <Exponent>AQAB</Exponent>
                </RSAKeyValue>
                <DesignSignature>q5qXkXOd67FpC14dlh54rz/qDE21WvPXKPK1sCTeXTpTjcXFgqezH46JC5OV7VeoKbGOcKJXfgzdwmyGAz6YEpCtdb3DAXQQqLLLQuNisKbyUwLtJZHy72HryFANuH8aoUEeFc8fHOI20lxm6u+9Z5fW+4T0eKKZzw7SIzB+7Sc=</DesignSignature>
                <RuntimeSignature>cfbG57XWNc/PY+h4G3thuGw+ajwj03Q45gjVOAPXumP34XQ/YSmobhe5Udlz0tXgRtKGF9PezTAzQkl3wjyanqB7hgoNc7jCVtNklCuKpsfoHvNw03QXiTF9ro8FNSzU9SDET3TF95rL5TDhHzIx1Vw9iQqeGtPnvbZRHYgTOmo=</RuntimeSignature>
                <KeyStrength>15</KeyStrength>
             </LicenseParameters>";

  /// <summary>
  /// Infralution.Ipn Server License File relative to web app
  /// </summary>
  private const string LICENSE_FILE = @"Bin\Infralution.Ipn.lic";    


    private string logFile;
    private XmlTextWriter log;
    private string error;
    private List<string> blockedEmailDomains;
    private IpnData ipn;

    private static bool isLicensed = false;

    private Settings settings = Settings.Load();

    /// <summary>
    /// Encode the supplied URL string - note this differs from the 
    /// Asp.Net built in method by leaving '/' unencoded rather than "%2f"
    /// and replacing '"' with "'" before encoding.
    /// This is necessary to get the notification post around PayPal
    /// validation working.
    /// </summary>
    /// <param name="oldValue">old value unescaped</param>
    /// <returns>encoded value</returns>
    private string Encode(string oldValue) {
        string decoded = oldValue.Replace("\"", "'");
        string encoded = HttpUtility.UrlEncode(decoded);
        encoded = encoded.Replace("%2f", "/");
        return encoded;
    }

    private PurchaseItem GetPurchaseItem(string item_number) {
        foreach (PurchaseItem item in settings.PurchaseItems) {
            if (item.ItemNumber == item_number) {
                return item;
            }
        }
        SetError("Unknown Purchase Item: " + item_number);
        return null;
    }

    private string GetSerialFile(PurchaseItem item) { 
      string dir = Path.Combine(HttpRuntime.AppDomainAppPath, "logs");
      return Path.Combine(dir, item.SerialFile);
    }

    private ushort GetNextSerialNo(PurchaseItem item) {
      StreamReader sr = new StreamReader(GetSerialFile(item));
      string file = sr.ReadToEnd();
      sr.Close();
      return UInt16.Parse(file, CultureInfo.InvariantCulture);
    }

    private void SaveNextSerialNo(PurchaseItem item, ushort serialNo) { 
      StreamWriter sw = new StreamWriter(GetSerialFile(item));
      sw.WriteLine(serialNo.ToString(CultureInfo.InvariantCulture));
      sw.Close();
    }    

    /// <summary>
    /// Gets the product info for the purchase.
    /// </summary>
    /// <param name="item">The purchase item.</param>
    /// <param name="quantity">The quantity purchased.</param>
    /// <returns>The product info string for the purchase. This will be <c>null</c> if
    /// the purchase processing has been cancelled by a custom module.</returns>
    private string GetProductInfo(PurchaseItem item, int quantity) {      
        // see if this is using a custom module, if not just use the configured product info
        ICustomGenerator generator = item.GetCustomGenerator();
        if (generator == null) {
            return item.ProductInfo;
        }

        // otherwise call the custom module
        CustomerSale sale = new CustomerSale(ipn, item, (short)quantity);
        CustomGeneratorData data = new CustomGeneratorData();
        generator.GetLicenseKeyData(data, sale, sale);

        // check if the custom module has cancelled the purchase
        if (data.Cancel) {
            return null;
        }
        return data.ProductInfo; 
    }

    /// <summary>
    /// Generates license keys for a purchase.
    /// </summary>
    /// <param name="item">The purchase item.</param>
    /// <param name="count">The purchase quantity.</param>
    /// <returns>A semi-colon separated list of license keys for the purchase items. This will be
    /// <c>null</c> if the purchase processing has been cancelled by a custom module.</returns>
    private string GenerateLicenseKeys(PurchaseItem item, int count) { 
        string allKeys = "";
        lock (settings) {
            EncryptedLicenseProvider provider = new EncryptedLicenseProvider();
            string productInfo = GetProductInfo(item, count);
            if (productInfo == null) {
                return null;
            }
            ushort serialNo = GetNextSerialNo(item);
            for (int i = 0; i < count; i++) {
                if (i > 0) {
                    allKeys += ";";
                }
                string password = item.LicensePassword;
                // TEST licenses always use serial number zero
                if (password == "TEST") {
                    serialNo = 0;
                }
                string key = provider.GenerateKey(item.KeyStrength, password, 
                    productInfo, item.IncludeProductInfoChecksum, 
                    item.TextEncoding, serialNo);
                allKeys += key;                

                // increment the serial no.
                if (serialNo == UInt16.MaxValue) {
                    serialNo = 0;
                }
                else {
                    serialNo++;
                }
            }
            if (settings.IncrementSerialNumbers) {
              SaveNextSerialNo(item, serialNo);
            }
        }        
        return allKeys;
    }

    /// <summary>
    /// Checks that the cart has any necessary prerequisite items
    /// </summary>
    /// <param name="item">the purchase item to check</param>
    /// <returns>true if there are no prerequisite items required or they exist in the cart</returns>
    private bool CartHasPrerequisiteItems(PurchaseItem item) {
      if (item.PrerequisitePurchaseItem == null) {
        return true;  
      }
      bool found = false;
      int count = ipn.num_cart_items;
      for (int i = 1; i <= count; i++) {
        string item_number = ipn.cart_item_number(i);
        if (item_number != item.ItemNumber) {
          PurchaseItem thisItem = GetPurchaseItem(item_number);
          if (thisItem != null) {
            if (thisItem.ItemNumber == item.PrerequisitePurchaseItem || thisItem.PackagePurchaseItem == item.PrerequisitePurchaseItem) {
              found = true;
            }
          }
        }        
      }
      return found; 
    }

    private void ProcessPurchaseItem(PurchaseItem item, int quantity) {
        Trace.Write(string.Format("ProcessPurchaseItem({0}, {1})", item.Name, quantity));
        decimal totalPrice = quantity * item.CostPerUnit;
        PurchaseItem actualItem = item;

        // check if this purchase triggers the purchase of a package item
        if (item.PackagePurchaseItem != null) {
          actualItem = GetPurchaseItem(item.PackagePurchaseItem);
          quantity = quantity * item.PackageQuantity;
        }


        // log the purchase item
        log.WriteStartElement("PurchaseItem");
        log.WriteElementString("Name", actualItem.Name);
        log.WriteElementString("ItemNumber", actualItem.ItemNumber);
        log.WriteElementString("Quantity", quantity.ToString(CultureInfo.InvariantCulture)); 
        log.WriteElementString("TotalPrice", totalPrice.ToString(CultureInfo.InvariantCulture));
        log.WriteElementString("Upgrade", item.IsUpgrade.ToString(CultureInfo.InvariantCulture));            
        string emailText = null;

        // get the email to send the user
        emailText = GetEmailText(actualItem.EmailTemplate);

        // include license key in email text if required
        if (actualItem.LicensePassword != null) {
            string keys = GenerateLicenseKeys(actualItem, quantity);
            if (keys == null) {
                // cancelled by a custom module: no keys and no email for this item
                log.WriteEndElement();
                return;
            }
            log.WriteElementString("LicenseKeys", keys);
            keys = keys.Replace(";", "<br/>");
            emailText = emailText.Replace("[keys]", keys);
        }

        if (actualItem.DownloadPassword != null) {
          emailText = emailText.Replace("[download_password]", actualItem.DownloadPassword);
        }

        if (actualItem.DownloadLocation != null) {
          emailText = emailText.Replace("[download_location]", actualItem.DownloadLocation);
        }

        log.WriteEndElement();

        emailText = emailText.Replace("[item_name]", item.Name);
        emailText = emailText.Replace("[first_name]", ipn.first_name);
        emailText = emailText.Replace("[last_name]", ipn.last_name);

        // check if the cart is missing a pre-requisite item
        if (!CartHasPrerequisiteItems(actualItem)) {
          MailMessage notification = new MailMessage(settings.NotificationFromEmail,
            settings.NotificationToEmail);
          notification.Subject = string.Format("Purchase Missing Prerequisite[{0} - {1}]",
            item.Name, ipn.payer_email);
          notification.IsBodyHtml = true;
          notification.Body = emailText;
          SendEmail(notification);
          notification.Dispose();
          // send the user a prerequisite email instead                  
          emailText = GetEmailText("MissingPrerequisite.htm");          
          emailText = emailText.Replace("[item_name]", item.Name);
        }         
        // send the a different email for upgrades
        if (item.IsUpgrade) {
            Trace.Write("Upgrade");
            MailMessage  notification = new MailMessage(settings.NotificationFromEmail,
                settings.NotificationToEmail);
            notification.Subject = string.Format("Verify Upgrade [{0} - {1}]",
                item.Name, ipn.payer_email);
            notification.IsBodyHtml = true;
            notification.Body = emailText;
            SendEmail(notification);
            notification.Dispose();
            // send the user an upgrade email instead                  
            emailText = GetEmailText("Upgrade.htm");
            emailText = emailText.Replace("[item_name]", item.Name);
            emailText = emailText.Replace("[payer_email]", ipn.payer_email);
        }
        else if (BlockCustomerEmail()) {
          Trace.Write("Customer Email Blocked");
          MailMessage notification = new MailMessage(settings.NotificationFromEmail,
            settings.NotificationToEmail);
          notification.Subject = string.Format("Purchase Blocked Email [{0} - {1}]",
            item.Name, ipn.payer_email);
          notification.IsBodyHtml = true;
          notification.Body = emailText;
          SendEmail(notification);
          notification.Dispose();
          // send the user an email instead                  
          emailText = GetEmailText("BlockedEmail.htm");
          emailText = emailText.Replace("[item_name]", item.Name);
          emailText = emailText.Replace("[payer_email]", ipn.payer_email);          
        }

        SendCustomerEmail(string.Format("Purchase - {0}", item.Name), emailText);      
    }

    private void SetUnknownItemError(string item_name, string item_number) {
      SetError(string.Format("Unknown Purchase Item: {0} Item Number: {1}", item_name, item_number));
    }

    private bool CheckTotalCost(decimal cost) {
        if (ipn.mc_currency != settings.Currency) {
            SetError(string.Format("Incorrect Currency.  Expected {0}, got {1}",
                settings.Currency, ipn.mc_currency));

            return false;
        }
        cost += ipn.tax;
        if (ipn.mc_gross != cost) {
            SetError(string.Format("Incorrect payment.  Expected ${0}, got ${1}",
                cost, ipn.mc_gross));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Processes some purchasable items from the shopping cart
    /// </summary>
    private void ProcessShoppingCartItems() {
        Trace.Write("ProcessShoppingCartItems");
        int count = ipn.num_cart_items;
        decimal total_cost = new Decimal(0);

        // first check all the purchase items and the total cost paid
        for (int i = 1; i <= count; i++) {
            string item_number = ipn.cart_item_number(i);
            int quantity = ipn.cart_quantity(i);
            PurchaseItem item = GetPurchaseItem(item_number);
            if (item == null) {
                string item_name = ipn.cart_item_name(i);
                SetUnknownItemError(item_name, item_number);
                return;
            }
            total_cost += quantity * item.CostPerUnit;
        }
        // check that the shipping/surcharge/discount etc adds up
        if (CheckTotalCost(total_cost)) {
            // all checked out - process the purchase items in the cart
            for (int i = 1; i <= count; i++) {
                string item_number = ipn.cart_item_number(i);
                PurchaseItem item = GetPurchaseItem(item_number);
                if (item != null) {
                    ProcessPurchaseItem(item, ipn.cart_quantity(i));
                }
            }
        }
    }

   /// <summary>
    /// Processes a single purchase item bought individually
    /// </summary>
    private void ProcessSinglePurchaseItem() {
        Trace.Write("ProcessSinglePurchaseItem");
        string item_number = ipn.item_number;
        string item_name = ipn.item_name;
        if (item_name == null) {
            Trace.Write("No item purchased - SendMoney Transaction");
            return;
        }
        int quantity = ipn.quantity;
        
        PurchaseItem item = GetPurchaseItem(item_number);
        if (item == null) {
            SetUnknownItemError(item_name, item_number);
            return;
        }
        decimal total_cost = quantity * item.CostPerUnit;
        if (CheckTotalCost(total_cost)) {
            ProcessPurchaseItem(item, quantity);
        }
    }

    private void ProcessPayment() {
        Trace.Write("ProcessPayment");
        switch (ipn.txn_type) {
            case "cart":
                ProcessShoppingCartItems();
                break;
            case "web_accept":
                ProcessSinglePurchaseItem();
                break;
            default:
                Trace.Write("Unhandled txn_type: " + ipn.txn_type);
                break;
        }
    }

    /// <summary>
    /// Sends an email to the customer advising that an error occurred
    /// </summary>
    private void SendCustomerErrorEmail() {
        Trace.Write("SendCustomerErrorEmail");
        string emailText = GetEmailText("CustomerError.htm");
        emailText = emailText.Replace("[txn_id]", ipn.txn_id);
        emailText = emailText.Replace("[payer_email]", ipn.payer_email);

        SendCustomerEmail(string.Format("Error Processing Payment ({0})", 
            ipn.txn_id), emailText);
    }

    private void SendCustomerEmail(string subject, string emailText) {
        Trace.Write("SendCustomerEmail");
        MailMessage response = new MailMessage(settings.PurchaseFromEmail,
            ipn.payer_email);

        response.Subject = subject;
        response.IsBodyHtml = true;
        response.Body = emailText;
        SendEmail(response);
        response.Dispose();
    }

    /// <summary>
    /// Sends a notification email to the administrator with the transaction details
    /// </summary>
    private void SendNotificationEmail() {
        Trace.Write("SendNotificationEmail");
        MailMessage notification = new MailMessage(settings.NotificationFromEmail,
            settings.NotificationToEmail);

        if (error == null) {
            notification.Subject = string.Format("Payment Notification - {0} {1}",
            ipn.first_name, ipn.last_name);
            notification.Body = "Transaction Details attached";
        }
        else {
            notification.Subject = string.Format("Payment Error - {0} {1}",
                ipn.first_name, ipn.last_name);
            notification.Body =  error;
        }
        if (logFile != null) {
            notification.Attachments.Add(new Attachment(logFile));
        }
        SendEmail(notification);
        notification.Dispose();
    }

    /// <summary>
    /// Gets the body of an email from the email template name given
    /// </summary>
    /// <param name="templateName">the email template file name</param>
    /// <returns>the email body text</returns>
    private string GetEmailText(string templateName) {
        Trace.Write("GetEmailText");
        string dir = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
        string file = Path.Combine(dir, templateName);
        string templateText = null;
        
        StreamReader sr = new StreamReader(file);
        templateText = sr.ReadToEnd();
        sr.Close();
        
        return templateText;
    }

    private void SendEmail(MailMessage message) {
        Trace.Write("SendEmail");
        // append eval text to messages if not licensed
        if (!isLicensed) {
          if (message.IsBodyHtml) {            
            message.Body = string.Format("<p><b>{0}</b></p>{1}", "Generated using an evaluation version of Infralution IPN Server", message.Body);
          }
          else { 
            message.Body = string.Format("{0}\n\n{1}", "Generated using an evaluation version of Infralution IPN Server", message.Body);
          }
        }

        SmtpClient smtp = new SmtpClient(settings.MailServer, settings.SmtpPort);
        smtp.EnableSsl = settings.SmtpUseSSL;
        if (String.IsNullOrEmpty(settings.SmtpUserName)) {
            smtp.Credentials = new NetworkCredential(); // use default credentials
        } else {
            smtp.Credentials = new NetworkCredential(settings.SmtpUserName, settings.SmtpPassword);
        }
        smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
        smtp.Send(message);
        smtp.Dispose();
    }

    private bool OpenLog() {
      string dir = Path.Combine(HttpRuntime.AppDomainAppPath, "logs");

      // don't create log if the transaction id is null
      if (ipn.txn_id == null) {
        return false;
      }
      // create sub-directory for payments if it doesn't exist
      dir = Path.Combine(dir, ipn.payment_date.ToString("yyyy-MM", CultureInfo.InvariantCulture));
      Directory.CreateDirectory(dir);
      string baseDir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      string file = Path.GetFullPath(Path.Combine(baseDir, ipn.txn_id + ".xml"));
      // the log file must be created directly within the payments sub-directory
      if (!string.Equals(Path.GetDirectoryName(file), baseDir, StringComparison.OrdinalIgnoreCase)) {
        Trace.Warn("Invalid transaction id: " + ipn.txn_id);
        return false;
      }
      // don't create log if the transaction already has a log file
      Trace.Write("Log File: " + file);
      if (settings.CheckRepeatTransactions && File.Exists(file)) {
        Trace.Write("Log File Exists => finish");
        return false;
      }      
      logFile = file;
      log = new XmlTextWriter(logFile, Encoding.Unicode);
      log.Formatting = Formatting.Indented;
      log.WriteStartDocument();
      log.WriteStartElement("Payment");
      return true;
    }

    private void CloseLog() {
        log.WriteEndElement();
        log.WriteEndDocument();
        log.Close();
    }

    /// <summary>
    /// Logs the incoming post data to the log file
    /// </summary>
    private void LogPostData() {
        Trace.Write("LogPostData");
        log.WriteStartElement("Transaction");
        foreach (string item in Request.Form) {
            if (item != null) {
                log.WriteElementString(item, Request.Form[item]);
            }
        }
        log.WriteEndElement();
    }

    private void LoadBlockedEmailDomains() {
      string dir = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
      string file = Path.Combine(dir, "BlockedEmailDomains.txt");
      blockedEmailDomains = new List<string>();
      
      StreamReader sr = new StreamReader(file);      
      while (!sr.EndOfStream) { 
        string line = sr.ReadLine();
        blockedEmailDomains.Add(line.Trim().ToUpper());
      }
      sr.Close();
    }

    private bool BlockCustomerEmail() {
      string email = ipn.payer_email.ToUpper().Trim();
      int index = email.IndexOf('@');
      if (index < 1) {  // should never happen as PayPal enforces a valid email address
        return true;
      }
      string domain = email.Substring(index + 1);
      if (blockedEmailDomains == null) {
        LoadBlockedEmailDomains();
      }
      return blockedEmailDomains.Contains(domain);
    }

    /// <summary>
    /// Logs an error that has occurred
    /// </summary>
    /// <param name="message"></param>
    private void SetError(string message) {
        error = message;
        Trace.Warn(error);
        log.WriteElementString("Error", error);
    }

    /// <summary>
    /// Verifies that a post back has come from PayPal by sending
    /// back the notification.
    /// </summary>
    private bool VerifyPost() {
        Trace.Write("VerifyPost");
        if (!settings.AllowTestPost && ipn.test_ipn) {
            SetError("IPN Test post received by live IPN");            
            return false;
        }
        // validate we are the receiver of the IPN
        Trace.Write("Receiver Email: " + ipn.receiver_email);
        if (ipn.receiver_email != settings.PayPalEmail) {
            SetError("Invalid PayPal Account: " + ipn.receiver_email);            
            return false;
        }

        if (!settings.VerifyPost) {
            return true;
        }
        // save the request body
        string postBackData = "cmd=_notify-validate";
        foreach (string item in Request.Form) {
            string encoded = Encode(Request.Form[item]);
            postBackData += String.Format("&{0}={1}", item, encoded);
        }

        // get the address to post back to        
        string address = settings.PayPalUrl;
        if (ipn.test_ipn) {
            address = settings.PayPalSandboxUrl;
        }
        Trace.Write("Postback Address: " + address);

        WebClient postBack = new WebClient();
        postBack.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
        byte[] data = Encoding.UTF8.GetBytes(postBackData);

        // sometimes the verify fails even if it is correct
        // so we retry up to 10 times

        string result = null;
        bool retry = true;
        int retryCount = 0;
        while (retry && retryCount < 10) {
          try {
            byte[] response = postBack.UploadData(address, "POST", data);
            result = System.Text.Encoding.UTF8.GetString(response);
          }
          catch (Exception ex) {
            result = ex.Message;
          }
          // response can be verified or invalid if we buy a live licence on
          // a test paypal account, so allow these results through and flag
          // the error
          if (result == "VERIFIED" || result == "INVALID") {
            retry = false;
          } else {
            // wait before trying again
            System.Threading.Thread.Sleep(5000); 
            retryCount++;
          }
        }
        // check if verified or if we failed for some other reason
        if (result != "VERIFIED") {
            log.WriteElementString("PostBackData", postBackData);
            SetError("Payment not verified by PayPal.  PayPal response: " + result);            
            return false;
        }
        return true;
    }


    private void Page_Load(object sender, EventArgs e) {
        Trace.Write("Page_Load");

        // check the license for Infralution Ipn
        if (!isLicensed) {
          EncryptedLicenseProvider provider = new EncryptedLicenseProvider();
          EncryptedLicense license = provider.GetLicense(LICENSE_PARAMETERS, LICENSE_FILE);     

          isLicensed = (license != null) && license.ProductInfo.IndexOf("E") < 0;
        }

        logFile = null;
        log = null;
        error = null;
        blockedEmailDomains = null;

        ipn = new IpnData(Request.Form);
        if (ipn.txn_type == "send_money") {
            // don't process send money transactions as these don't refer to a purchase
            Trace.Write("Send Money Transaction - ignored");
            return;
        }
        Trace.Write("Payment Status: " + ipn.payment_status);
        if (ipn.payment_status != "Completed") { // deliberately do not process other payment statuses
          Trace.Write("Payment Status not Completed");
          return;
        }
        try {
            // only open a log file if the IPN is processed - this allows settings in the IPN to be
            // set correctly before logging
            if (OpenLog()) { 
                try {
                  LogPostData();                
                  if (VerifyPost()) {
                    ProcessPayment();
                  }
                } catch (Exception ex) {
                    SetError(string.Format("Unhandled Exception: {0}\nMessage: {1}\nStack Trace:\n{2}",
                        ex.GetType().Name, ex.Message, ex.StackTrace));
                } finally {
                    CloseLog(); 
                }
            }
        } catch (Exception ex) {
            error = string.Format("Unhandled Exception: {0}\nMessage: {1}\nStack Trace:\n{2}",
                        ex.GetType().Name, ex.Message, ex.StackTrace);
            Trace.Warn(error);
        }

        // send notification if not detected as duplicate post back
        if (logFile != null || error != null) {
            SendNotificationEmail();
        }
        // send email if any errors occurred
        if (error != null) {
            SendCustomerErrorEmail();
        }
    }
}
