/*
 * UI tests drive MainForm through its menus and read back the Ipn that the window's PropertyGrid
 * shows. Each test gets a freshly shown form that is disposed afterwards. Handlers that open modal
 * windows are clicked through a WinForms timer, which closes the first other visible form it finds
 * and returns it. Test parallelization is disabled for the assembly, so these tests, which use the
 * shared Application.OpenForms, and the culture change in IpnTests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using IpnTestTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IpnTestTool.Tests
{
    /// <summary>
    /// Each job of the main window, through its menu as the program joins it
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own form.
        /// </summary>
        private readonly MainForm _form = new MainForm();

        public MainFormTests()
        {
            // Showing the form makes it visible, which the Exit test checks, and lets the timer in
            // ClickThroughModal tell other forms apart from it.
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        private ToolStripMenuItem Item(string menu, string item)
        {
            // Menu texts carry & mnemonics, which are removed before comparing; Single throws if
            // no item matches or more than one does.
            ToolStripMenuItem top = _form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == menu);
            return top.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == item);
        }

        private Ipn Selected
        {
            // Assumes exactly one PropertyGrid directly on the form and that it holds an Ipn.
            get { return (Ipn)_form.Controls.OfType<PropertyGrid>().Single().SelectedObject; }
        }

        /// <summary>
        /// Clicks an item whose handler ends in a modal window, and closes that window once shown
        /// </summary>
        private Form ClickThroughModal(ToolStripItem item)
        {
            // PerformClick does not return while the handler's ShowDialog runs, but the modal loop
            // still pumps messages, so this UI-thread timer ticks, finds the dialog, stops and
            // closes it. If nothing modal opens, the click returns and null is returned.
            Form shown = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != _form && f.Visible);
                    if (shown != null)
                    {
                        timer.Stop();
                        shown.Close();
                    }
                };
                timer.Start();
                item.PerformClick();
            }
            return shown;
        }

        [Fact]
        public void StartShowsACartAndKeepsSaveAndLoadBehindTheLicence()
        {
            Assert.IsType<CartIpn>(Selected);
            Assert.True(Item("Transaction", "Cart").Checked);
            Assert.False(Item("File", "Save Data...").Enabled);
            Assert.False(Item("File", "Load Data...").Enabled);
        }

        [Theory]
        [InlineData("Web Accept", typeof(WebAcceptIpn), TxnType.web_accept)]
        [InlineData("Send Money", typeof(SendMoneyIpn), TxnType.send_money)]
        [InlineData("Subscription", typeof(SubscriptionIpn), TxnType.subscr_payment)]
        [InlineData("Cart", typeof(CartIpn), TxnType.cart)]
        public void TransactionMenuPutsThatTransactionInTheGridWithTheTick(string text, Type type, TxnType txnType)
        {
            // Choosing Web Accept first makes every row, Cart included, a real switch that moves
            // the check mark.
            Item("Transaction", "Web Accept").PerformClick();
            Item("Transaction", text).PerformClick();
            Assert.IsType(type, Selected);
            Assert.Equal(txnType, Selected.txn_type);
            Assert.NotNull(Selected.txn_id);
            // Exactly one menu item is checked, and it is the one just clicked.
            Assert.Equal(new[] { text }, Item("Transaction", "Cart").Owner.Items.OfType<ToolStripMenuItem>()
                .Where(i => i.Checked).Select(i => i.Text.Replace("&", "")));
        }

        [Fact]
        public void ToolsMenuGeneratesIdsLoadsSampleDataAndCalculatesPayment()
        {
            Item("Tools", "Generate New Transaction IDs").PerformClick();
            string first = Selected.txn_id;
            Item("Tools", "Generate New Transaction IDs").PerformClick();
            // IDs are 17 uppercase letters or digits, and a second generation gives a new one.
            Assert.Matches("^[A-Z0-9]{17}$", Selected.txn_id);
            Assert.NotEqual(first, Selected.txn_id);

            Item("Tools", "Load Sample Data").PerformClick();
            CartIpn cart = (CartIpn)Selected;
            Assert.Equal(2, cart.num_cart_items);
            Assert.Equal(125.00m, cart.mc_gross);
            Assert.Equal(PaymentStatus.Completed, cart.payment_status);

            cart.items[1].tax = 2.50m;
            Item("Tools", "Calculate Payment Data").PerformClick();
            // Sample totals 125.00; after raising the second item's tax to 2.50, recalculation
            // gives 127.50, and payment_gross follows under the default currency.
            Assert.Equal(127.50m, cart.mc_gross);
            Assert.Equal(127.50m, cart.payment_gross);
        }

        [Fact]
        public void PostDataSendsToTheServerUrlThenShowsTheOutcome()
        {
            // Port 0 lets the OS pick a free port, which is released and then handed to the
            // HttpListener.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            int posts = 0;
            // Serves exactly one request, so posts counts the deliveries; Join waits at most five
            // seconds.
            Thread serving = new Thread(() =>
            {
                HttpListenerContext context = server.GetContext();
                Interlocked.Increment(ref posts);
                context.Response.Close();
            });
            serving.Start();
            Selected.server_url = "http://127.0.0.1:" + port + "/default.aspx";
            string shownId = Selected.txn_id;

            Form box = ClickThroughModal(Item("File", "Post Data"));
            serving.Join(5000);
            server.Close();
            Assert.Equal(1, posts);
            Assert.Equal("Post Successful", box.Text);
            // A successful post replaces the transaction ID.
            Assert.NotEqual(shownId, Selected.txn_id);

            // With the listener closed, the toolbar's third item ends in an error box instead.
            box = ClickThroughModal(_form.Controls.OfType<ToolStrip>().First(s => !(s is MenuStrip)).Items[2]);
            Assert.Equal("Post Error", box.Text);
        }

        [Fact]
        public void HelpMenuShowsMissingHelpAndTheAboutDialogAndExitCloses()
        {
            // The Reference item opens a box titled "Missing Help".
            Assert.Equal("Missing Help", ClickThroughModal(Item("Help", "Reference")).Text);
            Form about = ClickThroughModal(Item("Help", "About"));
            Assert.IsType<AboutDialog>(about);
            Assert.Contains(about.Controls.OfType<Label>(), l => l.Text.Contains("Version 4.0.0"));

            Item("File", "Exit").PerformClick();
            // Exit leaves the main form hidden.
            Assert.False(_form.Visible);
        }
    }
}
