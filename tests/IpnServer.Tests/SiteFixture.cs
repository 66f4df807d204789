/*
 * Builds a throwaway copy of the IPN server site for integration tests, adds a runtime-compiled
 * license module and a matching purchase item, starts the site with site.sh, and stops and deletes
 * it on Dispose. The constructor finds the repository root, copies the site sources, compiles the
 * module against the copied IpnServer.dll, edits Settings.xml, seeds a serial counter and only
 * then starts the site. The static helpers post form fields to the page or through the relay on
 * port 8081, and the instance helpers read back mail files, transaction logs and serial counters.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Microsoft.CSharp;

namespace IpnServer.Tests
{
    /// <summary>
    /// A scratch copy of the site, started with IpnServer/site.sh as the README does, with a site
    /// owner's custom module for the item CUSTOM
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public const string PageUrl = "http://127.0.0.1:8080/default.aspx";
        /// <summary>
        /// The source has no using directives, so the names it uses must resolve exactly as written
        /// from the referenced IpnServer.dll; otherwise the constructor's compile check throws.
        /// </summary>
        private const string MODULE = @"
public class CustomModule : ICustomGenerator {
    public void GetLicenseKeyData(CustomGeneratorData data, CustomerSale customer, CustomerSale sale) {
        data.ProductInfo = ""Licensed to "" + customer.Ipn.payer_email;
        data.Cancel = sale.Quantity > 1;
    }
}";

        private readonly string _repo;
        private readonly string _scratch;
        public readonly string Site;

        public SiteFixture()
        {
            // Walks up from the test binaries to the first folder holding IpnServer; at the
            // filesystem root GetDirectoryName gives null and Path.Combine throws, so the loop
            // cannot run forever.
            _repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(_repo, "IpnServer")))
                _repo = Path.GetDirectoryName(_repo);
            // Format "N" gives 32 hex digits without hyphens, so each fixture gets its own folder.
            _scratch = Path.Combine(Path.GetTempPath(), "ipn-site-" + Guid.NewGuid().ToString("N"));
            Site = Path.Combine(_scratch, "site");
            string source = Path.Combine(_repo, "IpnServer", "src");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // The +1 drops the separator: with source "/r/IpnServer/src" and file
                // "/r/IpnServer/src/bin/a.dll" this gives "bin/a.dll".
                string relative = file.Substring(source.Length + 1);
                // Prefix checks skip everything under obj and, under logs, everything but the
                // .serial counters, so the copy keeps the counters but none of the old logs.
                if (relative.StartsWith("obj") || (relative.StartsWith("logs") && !relative.EndsWith(".serial")))
                    continue;
                // GetFiles lists files only, so each parent folder is created before the copy.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Site, relative)));
                File.Copy(file, Path.Combine(Site, relative));
            }

            string bin = Path.Combine(Site, "bin");
            // The module references the copied IpnServer.dll and is written into the same bin
            // folder, which is where the "CustomModule, CustomModule" name (type, then assembly)
            // set below is meant to be found.
            CompilerResults module = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { Path.Combine(bin, "IpnServer.dll") }, Path.Combine(bin, "CustomModule.dll")), MODULE);
            Assert(!module.Errors.HasErrors, "the custom module did not compile");
            string settings = Path.Combine(Site, "App_Data", "Settings.xml");
            XDocument document = XDocument.Load(settings);
            // Element returns null if the root has no PurchaseItems, and Add then throws, so the
            // fixture fails here.
            document.Root.Element("PurchaseItems").Add(new XElement("PurchaseItem",
                new XElement("Name", "Custom Widget"), new XElement("ItemNumber", "CUSTOM"),
                new XElement("CostPerUnit", "10.00"), new XElement("EmailTemplate", "Purchase.htm"),
                new XElement("LicensePassword", "custom-secret"), new XElement("SerialFile", "CUSTOM.serial"),
                new XElement("CustomGenerator", "CustomModule, CustomModule")));
            document.Save(settings);
            // Seeds the counter named by SerialFile above; Serial reads it back.
            File.WriteAllText(Path.Combine(Site, "logs", "CUSTOM.serial"), "1");

            // Started last so the server sees the module, settings and counter from the start.
            SiteCommand("start");
        }

        public void Dispose()
        {
            // Stops before deleting so the files are no longer in use; if the stop fails, Assert
            // throws and the folder is left in place.
            SiteCommand("stop");
            Directory.Delete(_scratch, true);
        }

        private void SiteCommand(string command)
        {
            // Both paths are quoted so spaces survive; WaitForExit blocks until the script ends,
            // and a nonzero exit code throws.
            Process process = Process.Start("bash", string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(_repo, "IpnServer", "site.sh"), command, Site));
            process.WaitForExit();
            Assert(process.ExitCode == 0, "site.sh " + command + " failed");
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Posts the fields to the URL, "name=value" each, and gives the HTTP status
        /// </summary>
        public static HttpStatusCode Post(string url, IEnumerable<string> fields)
        {
            // Each field is split at its first '='; the name is kept as written and only the value
            // is escaped, so "a=b c" becomes "a=b%20c". A field without '=' gives IndexOf -1, so
            // its whole text is escaped as a value with an empty name.
            string body = string.Join("&", fields.Select(f => f.Substring(0, f.IndexOf('=') + 1)
                + Uri.EscapeDataString(f.Substring(f.IndexOf('=') + 1))));
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = 120000;
            using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
                writer.Write(body);
            try
            {
                // Error statuses raise a WebException that carries a response, and that status is
                // returned; timeouts and refused connections carry none and propagate.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    return response.StatusCode;
            }
            catch (WebException ex) when (ex.Response != null)
            {
                return ((HttpWebResponse)ex.Response).StatusCode;
            }
        }

        /// <summary>
        /// Has the PayPal stand-in deliver the IPN to the page
        /// </summary>
        public static HttpStatusCode Deliver(IEnumerable<string> fields)
        {
            // The page URL travels escaped in the query string, and the relay at port 8081 sends
            // the fields on to it.
            return Post("http://127.0.0.1:8081/deliver?notify_url=" + Uri.EscapeDataString(PageUrl), fields);
        }

        public string[] MailFiles()
        {
            // Mail lands under the scratch folder's run directory, outside the copied site.
            return Directory.GetFiles(Path.Combine(_scratch, "run", "mail", "new"));
        }

        public XDocument Log(string txnId)
        {
            // Logs are looked up in one fixed month folder, and null means no log was written for
            // that transaction.
            string file = Path.Combine(Site, "logs", "2025-03", txnId + ".xml");
            return File.Exists(file) ? XDocument.Load(file) : null;
        }

        public int Serial(string item)
        {
            // Trim drops a trailing newline; a missing file or non-numeric text throws.
            return int.Parse(File.ReadAllText(Path.Combine(Site, "logs", item + ".serial")).Trim());
        }
    }
}
