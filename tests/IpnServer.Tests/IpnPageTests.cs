/*
 * Drives the IPN page end to end through a site that SiteFixture starts once and shares with every
 * test here. Each test builds form fields, posts them with Deliver or straight with Post, then
 * reads back the transaction log, the serial counters and the mail files the post wrote. Because
 * that state is shared, tests use fresh transaction ids and compare against what they read just
 * before their own post, not fixed totals. Expected items, prices, subjects and texts come from
 * the settings and templates the fixture's site holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Infralution.Licensing;
using Xunit;

namespace IpnServer.Tests
{
    /// <summary>
    /// Each job of the IPN page, through the started site: IPNs posted through the PayPal
    /// stand-in, then the logs and the mail read back
    /// </summary>
    public class IpnPageTests : IClassFixture<SiteFixture>
    {
        /// <summary>
        /// A mail file parsed just enough for the asserts: recipient and subject, plus the whole
        /// text for Contains checks.
        /// </summary>
        private class Mail
        {
            public string To;
            public string Subject;
            public string Text;
        }

        private readonly SiteFixture _site;

        public IpnPageTests(SiteFixture site)
        {
            _site = site;
        }

        private static string NewTxnId()
        {
            // "T" plus 16 uppercase hex characters from a new GUID. A fresh id means the page's
            // repeat-transaction check never skips a test's post.
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
        }

        /// <summary>
        /// A Completed web_accept purchase of one Widget, with the changes given: "name=value" sets a
        /// field, a bare "name" leaves it out
        /// </summary>
        private static List<string> WebAccept(string txnId, params string[] changes)
        {
            // The defaults make a valid one-Widget sale at 50.00 USD; each error case changes just
            // one of them.
            List<string> fields = new List<string> {
                "txn_type=web_accept", "txn_id=" + txnId, "payment_status=Completed",
                "payment_date=10:15:00 Mar 05, 2025 PST", "receiver_email=sales@example.com",
                "payer_email=jo@example.org", "first_name=Jo", "last_name=Bloggs", "mc_currency=USD",
                "mc_gross=50.00", "tax=0.00", "item_number=WID", "item_name=Widget", "quantity=1" };
            foreach (string change in changes)
            {
                // The name is the text before the first '='; a bare name is the whole string.
                string name = change.Split('=')[0];
                // A set field replaces the old one in place, keeping its position, and a new name
                // is appended. A bare name only removes. An empty change matches nothing and
                // changes nothing, which the Theory's "" case relies on.
                int index = fields.FindIndex(f => f.Split('=')[0] == name);
                if (index >= 0)
                    fields.RemoveAt(index);
                if (change.Contains("="))
                    fields.Insert(index >= 0 ? index : fields.Count, change);
            }
            return fields;
        }

        /// <summary>
        /// Runs the post and gives the mails it sent
        /// </summary>
        private List<Mail> MailsFrom(Func<HttpStatusCode> post)
        {
            // Snapshot before posting: the set difference keeps only the files this post wrote,
            // whatever earlier tests left. The page must answer 200 even when processing fails.
            string[] before = _site.MailFiles();
            Assert.Equal(HttpStatusCode.OK, post());
            return _site.MailFiles().Except(before).Select(file =>
            {
                string text = File.ReadAllText(file);
                return new Mail {
                    To = Regex.Match(text, "^To: (.*)$", RegexOptions.Multiline).Groups[1].Value.Trim(),
                    Subject = Regex.Match(text, "^Subject: (.*)$", RegexOptions.Multiline).Groups[1].Value.Trim(),
                    Text = text };
            }).ToList();
        }

        private static string[] Keys(XElement purchaseItem)
        {
            // The keys sit in one element joined by ';'. If the element is absent, Element gives
            // null and .Value throws.
            return purchaseItem.Element("LicenseKeys").Value.Split(';');
        }

        [Fact]
        public void WebAcceptPurchaseIsLoggedKeyedAndMailed()
        {
            string txnId = NewTxnId();
            // Read before the post so the check below holds whatever earlier tests used.
            int serial = _site.Serial("WID");
            List<Mail> mails = MailsFrom(() => SiteFixture.Deliver(WebAccept(txnId, "quantity=2", "mc_gross=100.00")));

            XDocument log = _site.Log(txnId);
            Assert.Equal(txnId, log.Root.Element("Transaction").Element("txn_id").Value);
            XElement item = log.Root.Element("PurchaseItem");
            Assert.Equal("WID", item.Element("ItemNumber").Value);
            string[] keys = Keys(item);
            // Two distinct values show each unit got its own key, not one key repeated.
            Assert.Equal(2, keys.Distinct().Count());
            Assert.Equal(serial + 2, _site.Serial("WID"));

            Mail customer = mails.Single(m => m.To == "jo@example.org");
            Assert.Equal("Purchase - Widget", customer.Subject);
            Assert.Contains("Dear Jo Bloggs", customer.Text);
            // Keys appear in the mail in order, separated by "<br/>".
            Assert.Contains(keys[0] + "<br/>" + keys[1], customer.Text);
            Mail notification = mails.Single(m => m.To == "admin@example.com");
            Assert.Equal("Payment Notification - Jo Bloggs", notification.Subject);
            Assert.Contains("filename=" + txnId + ".xml", notification.Text);
        }

        [Fact]
        public void CartItemsAreEachProcessedAndAMissingPrerequisiteIsNoticed()
        {
            string txnId = NewTxnId();
            // The top-level item fields are dropped so only the numbered fields describe the
            // items. The gross has to equal what the settings price the cart at.
            List<string> cart = WebAccept(txnId, "txn_type=cart", "item_number", "item_name", "quantity", "mc_gross=425.00",
                "num_cart_items=2", "item_number1=WID5", "item_name1=Widget 5 Pack", "quantity1=2",
                "item_number2=ADD", "item_name2=Widget Addon", "quantity2=1");
            List<Mail> mails = MailsFrom(() => SiteFixture.Deliver(cart));
            XElement[] items = _site.Log(txnId).Root.Elements("PurchaseItem").ToArray();
            Assert.Equal(new[] { "WID", "ADD" }, items.Select(i => i.Element("ItemNumber").Value));
            // Two of the pack item are logged as ten of the item it delivers, each with its own
            // key.
            Assert.Equal("10", items[0].Element("Quantity").Value);
            Assert.Equal(10, Keys(items[0]).Length);
            Assert.Single(Keys(items[1]));
            Assert.Equal(2, mails.Count(m => m.To == "jo@example.org" && m.Subject.StartsWith("Purchase - ")));
            // The cart holds the addon's prerequisite, so no missing-prerequisite notice is sent.
            Assert.DoesNotContain(mails, m => m.Subject.StartsWith("Purchase Missing Prerequisite"));

            // A cart with the addon alone lacks its prerequisite. That sends the admin a notice
            // and the customer an explanatory mail.
            cart = WebAccept(NewTxnId(), "txn_type=cart", "item_number", "item_name", "quantity", "mc_gross=25.00",
                "num_cart_items=1", "item_number1=ADD", "item_name1=Widget Addon", "quantity1=1");
            mails = MailsFrom(() => SiteFixture.Deliver(cart));
            Assert.Contains(mails, m => m.To == "admin@example.com" && m.Subject == "Purchase Missing Prerequisite[Widget Addon - jo@example.org]");
            Assert.Contains("needs a product that was not in your order", mails.Single(m => m.To == "jo@example.org").Text);
        }

        [Fact]
        public void UpgradesAndBlockedDomainsGetANoticeAndTheirOwnMail()
        {
            // Buying the upgrade item sends a verification notice rather than keys alone.
            List<Mail> mails = MailsFrom(() => SiteFixture.Deliver(WebAccept(NewTxnId(),
                "item_number=WIDUPG", "item_name=Widget Upgrade", "mc_gross=20.00")));
            Assert.Contains(mails, m => m.Subject == "Verify Upgrade [Widget Upgrade - jo@example.org]");
            Assert.Contains("We will check your upgrade", mails.Single(m => m.To == "jo@example.org").Text);

            // A payer address in a blocked domain gets a notice and a mail saying it will be
            // checked by hand.
            mails = MailsFrom(() => SiteFixture.Deliver(WebAccept(NewTxnId(), "payer_email=jo@blocked.example")));
            Assert.Contains(mails, m => m.Subject == "Purchase Blocked Email [Widget - jo@blocked.example]");
            Assert.Contains("checked by hand", mails.Single(m => m.To == "jo@blocked.example").Text);
        }

        [Theory]
        [InlineData("item_number=XYZ", "Unknown Purchase Item: Widget Item Number: XYZ")]
        [InlineData("mc_currency=EUR", "Incorrect Currency.  Expected USD, got EUR")]
        [InlineData("mc_gross=49.00", "Incorrect payment.  Expected $50.00, got $49.00")]
        [InlineData("test_ipn=1", "IPN Test post received by live IPN")]
        [InlineData("receiver_email=other@example.com", "Invalid PayPal Account: other@example.com")]
        [InlineData("", "Payment not verified by PayPal.  PayPal response: INVALID")]
        public void ErrorsGiveThePaymentErrorNoticeAndTheCustomerErrorMail(string change, string error)
        {
            string txnId = NewTxnId();
            List<string> fields = WebAccept(txnId, change);
            // an IPN posted straight to the page, not delivered through PayPal, is answered INVALID
            List<Mail> mails = MailsFrom(() => change == "" ? SiteFixture.Post(SiteFixture.PageUrl, fields) : SiteFixture.Deliver(fields));
            // Last, since one log can hold several Error elements.
            Assert.Equal(error, _site.Log(txnId).Root.Elements("Error").Last().Value);
            Mail notification = mails.Single(m => m.To == "admin@example.com");
            Assert.Equal("Payment Error - Jo Bloggs", notification.Subject);
            // "$" is stripped from both sides, so the match holds whether or not the notification
            // prints it.
            Assert.Contains(error.Replace("$", ""), notification.Text.Replace("$", ""));
            Mail customer = mails.Single(m => m.To == "jo@example.org");
            Assert.Equal("Error Processing Payment (" + txnId + ")", customer.Subject);
            Assert.Contains("transaction " + txnId, customer.Text);
        }

        [Fact]
        public void SendMoneyOtherStatusesRepeatsAndMissingIdsAreIgnored()
        {
            string txnId = NewTxnId();
            // The same id is reused: send_money and Pending posts are ignored and write no log,
            // which the Null check confirms.
            Assert.Empty(MailsFrom(() => SiteFixture.Deliver(WebAccept(txnId, "txn_type=send_money"))));
            Assert.Empty(MailsFrom(() => SiteFixture.Deliver(WebAccept(txnId, "payment_status=Pending"))));
            Assert.Null(_site.Log(txnId));
            // A post with no txn_id is ignored too, leaving the id unused.
            Assert.Empty(MailsFrom(() => SiteFixture.Deliver(WebAccept(txnId, "txn_id"))));

            // Only now is the id processed, so the first post mails and the identical repeat sends
            // nothing.
            Assert.NotEmpty(MailsFrom(() => SiteFixture.Deliver(WebAccept(txnId))));
            Assert.Empty(MailsFrom(() => SiteFixture.Deliver(WebAccept(txnId))));
        }

        [Fact]
        public void ACustomModuleGivesTheProductInfoOrCancelsIt()
        {
            EncryptedLicenseProvider provider = new EncryptedLicenseProvider();
            string txnId = NewTxnId();
            int serial = _site.Serial("CUSTOM");
            SiteFixture.Deliver(WebAccept(txnId, "item_number=CUSTOM", "item_name=Custom Widget", "mc_gross=10.00"));
            // The expected key comes from the same generator and inputs: strength 7, the item's
            // password, product info naming this payer, no checksum, Base32, and the serial read
            // before the post.
            Assert.Equal(provider.GenerateKey(7, "custom-secret", "Licensed to jo@example.org", false, TextEncoding.Base32, (ushort)serial),
                _site.Log(txnId).Root.Element("PurchaseItem").Element("LicenseKeys").Value);

            // with more than one the module cancels: no keys, no serial numbers used, no mail to the customer
            txnId = NewTxnId();
            List<Mail> mails = MailsFrom(() => SiteFixture.Deliver(WebAccept(txnId, "item_number=CUSTOM", "item_name=Custom Widget", "mc_gross=20.00", "quantity=2")));
            Assert.Null(_site.Log(txnId).Root.Element("PurchaseItem").Element("LicenseKeys"));
            // The counter moved once, for the first purchase.
            Assert.Equal(serial + 1, _site.Serial("CUSTOM"));
            Assert.DoesNotContain(mails, m => m.To == "jo@example.org");
        }
    }
}
