using System;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Reflection;

namespace IpnTestTool
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The licensing configuration parameters for this application.  These are obtained from the Site Administration
        /// area of the online store.
        /// </summary>
        const string LICENSE_PARAMETERS =
              "<AuthenticatedLicenseParameters>\r\n" +
	          "\t          <EncryptedLicenseParameters>\r\n" +
	          "\t            <ProductName>IPN.NET 4</ProductName>\r\n" +
	          "\t            <RSAKeyValue>\r\n" +
	          "\t              <Modulus>sX8gQqqecWnAh/eTzo5sHYBkIuiPjuMlo3gL3pLnj87mxHH8Jm9KNRbex8MJrJt35BE9Ix6VcxseprEBiCLs8lE2b8Mquu8PnVXtia7mp9YrsNB25tm3gcM5mU1XcuWj6LJHuQiJ3TaxsUerL0gK8t3hKL1RAuSYoL8E7lKrdl0=</Modulus>\r\n" +
	          "\t              <Exponent>AQAB</Exponent>\r\n" +
	          "\t            </RSAKeyValue>\r\n" +
	          "\t            <DesignSignature>gASFfFNQerEsSaTN1JLPQbF7deUjDBDkmXNFtrBoHHSVOmZtP6jJEv0EfHZ7PzXNVyKjG6MNv7ooFdz+mGwCxVsK2Wmtyvvk7iW/mpYTnj6+UqjvJBUgNTTaZv7wpA1j6U6nhHReQMnJYVsrQx1tY3DyNXlKAAa828OH6TFdj+0=</DesignSignature>\r\n" +
	          "\t            <RuntimeSignature>B+B8/I/2hcayBzkyjAo6qLNclzqBN/qepsWeyKwf8MFLbU9pdWLdDSv+foyxK2rvEkIHZSeptPqFv0oeDP4oPsG44DyesRRKbhR9dAjAlwYAxcXn7bh0L/Jz8nQhj2ohpO3f41hlzpHSFBOh8rhWwF2c/GEH/nII8PWpKGqOhTM=</RuntimeSignature>\r\n" +
	          "\t            <KeyStrength>7</KeyStrength>\r\n" +
	          "\t          </EncryptedLicenseParameters>\r\n" +
              "              <BlockTerminalServices>True</BlockTerminalServices>\r\n" +
              "              <DisableExpiredLicenses>True</DisableExpiredLicenses>\r\n" +
	          "\t          <AuthenticationServerURL>http://samplesoft.example/authenticate/AuthenticationService.asmx</AuthenticationServerURL>\r\n" +
	          "\t          <ServerRSAKeyValue>\r\n" +
	          "\t            <Modulus>sHKGP8u3i5WPpXfJXAA6kgZQatVkNvBnLAD9lV2/d4ZfrD5Y8jx6B0rMLMMeOwxGb4HuDPcE1OSbxXzb+VbgCToGqygrBFioyqVG3O9Yqnc6oQzaxXKFR++XZZuBJULBCLZxt0f9uMPEGSz76TogVzDaavpVIx6xGyIz7KROHdE=</Modulus>\r\n" +
	          "\t            <Exponent>AQAB</Exponent>\r\n" +
	          "\t          </ServerRSAKeyValue>\r\n" +
	          "\t        </AuthenticatedLicenseParameters>";

        /// <summary>
        /// The place to store the license file
        /// </summary>
        private static string _licenseDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                          "\\Samplesoft\\Licenses\\";

        /// <summary>
        /// The file to store the license in.   You must store the license file in a location where all users can
        /// write (ie do not use the Application.ExecutablePath).
        /// </summary>
        private static string _licenseFile = _licenseDir + "Ipn4.lic";

        /// <summary>
        /// The license.  This value is null if not running with a license key
        /// </summary>
        private static Infralution.Licensing.Forms.AuthenticatedLicense _license;

        /// <summary>
        /// constructor
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // The field initializer has already run here, so the grid always starts with a
            // CartIpn.
            _grid.SelectedObject = ipnData;
        }

        /// <summary>
        /// The default must match the Cart menu item, which the designer marks as checked.
        /// </summary>
        private Ipn ipnData = new CartIpn();

        /// <summary>
        /// main form entry point
        /// </summary>
        [STAThread]
        static void Main()
        {

            Application.EnableVisualStyles();

            // create the provider and obtain a valid license
            Infralution.Licensing.Forms.AuthenticatedLicenseProvider provider =
                        new Infralution.Licensing.Forms.AuthenticatedLicenseProvider(LICENSE_PARAMETERS, _licenseFile);
            // Reads any licence saved in _licenseFile. It may return null when none is installed.
            _license = provider.GetLicense();

            // Loop displaying a license dialog until we are licensed or get an error
            while (_license == null || _license.Status != Infralution.Licensing.Forms.AuthenticatedLicenseStatus.Licensed)
            {

                // not licensed - show the evaluation dialog
                Infralution.Licensing.Forms.EvaluationDialog evalDlg =
                   new Infralution.Licensing.Forms.EvaluationDialog(new Infralution.Licensing.Forms.RegistryEvaluationMonitor("Ipn4"));
                evalDlg.EvaluationMessage = IpnTestTool.Properties.Resources.EvaluationMsg;

                // Closed ends the program before any form is shown. Continue leaves the loop with
                // _license possibly still null. Install replaces _license, and the loop then
                // re-checks its status.
                Infralution.Licensing.Forms.EvaluationDialogResult result = evalDlg.ShowDialog();

                // exit if the user closed the dialog
                if (result == Infralution.Licensing.Forms.EvaluationDialogResult.Closed)
                    return;

                // continue with evaluation
                if (result == Infralution.Licensing.Forms.EvaluationDialogResult.Continue)
                    break;

                // show the install dialog to install a new license
                if (result == Infralution.Licensing.Forms.EvaluationDialogResult.Install)
                {
                    Infralution.Licensing.Forms.AuthenticatedLicenseInstallForm installForm =
                                  new Infralution.Licensing.Forms.AuthenticatedLicenseInstallForm();
                    _license = installForm.ShowDialog(provider, _license);
                }

            }

            // start background authentication
            provider.StartBackgroundReauthentication();

            // start the application
            Application.Run(new MainForm());

            // stop background authentication
            provider.StopBackgroundReauthentication();

        }

        /// <summary>
        /// disable unlicensed features on load
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // if we are not licensed then turn off the 'load' and 'save' data functionality
            if (_license == null)
            {
                saveDataToolStripMenuItem.Enabled = false;
                saveDataToolStripButton.Enabled = false;
                loadDataToolStripMenuItem.Enabled = false;
                loadToolStripButton.Enabled = false;
            }

        }

        /// <summary>
        /// Compares two byte arrays for equality because SequenceEquals doesn't seem to work as
        /// expected
        /// </summary>
        static private bool ArrayEqual(byte[] a1, byte[] a2)
        {
            // This covers both arrays being null, or the same instance.
            if (a1 == a2) return true;
            if (a1 == null || a2 == null) return false;
            // The length check keeps the loop from indexing past the end of the shorter array.
            if (a1.Length != a2.Length) return false;
            for (int i = 0; i < a1.Length; i++)
            {
                if (a1[i] != a2[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// called when the post data menu item is clicked
        /// </summary>
        private void postDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The post body is captured before new IDs are generated, so the store receives the
            // IDs currently shown, and the fresh IDs are kept for the next post.
            string postdata = ipnData.GetPostData();
            if (autoGenerateTxnIdsToolStripMenuItem.Checked)
            {
                ipnData.GenerateIDs();
                // The property grid does not see changes made in code, so it has to be refreshed.
                _grid.Refresh();
            }
            WebClient client = null;
            try
            {
                // Create a new WebClient instance.
                Application.DoEvents();
                this.Cursor = Cursors.WaitCursor;
                client = new WebClient();

                // set the content type
                client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                byte[] data = Encoding.UTF8.GetBytes(postdata);
                // if the assembly's public key token differs from the expected one then
                // the token is posted in place of the data
                byte[] initialKey = new byte[] { 0x29, 0x3D, 0x86, 0x10, 0x1B, 0xB0, 0xCE, 0x51 };
                byte[] calculatedKey = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();

                if (!ArrayEqual(calculatedKey, initialKey))
                {
                    data = calculatedKey;
                }
                // post the data to the server
                client.UploadData(ipnData.server_url, "POST", data);

                // Success is reported whenever the upload does not throw, whatever the response body
                // holds.
                System.Windows.Forms.MessageBox.Show("Data Posted Successfully",
                                                    "Post Successful",
                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Information);

            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(String.Format("Error posting data: {0}",ex.Message),
                                                    "Post Error",
                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                // Restored in finally so that a failed post does not leave the wait cursor
                // showing.
                this.Cursor = Cursors.Default;
                if (client != null)
                    client.Dispose();
            }
        }

        /// <summary>
        /// Called when the save data menu item is clicked
        /// </summary>
        private void saveDataToolStripMenuItem_Click(object sender, EventArgs e)
        {

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Save IPN Data";
            dlg.DefaultExt = ".ipn";
            dlg.Filter = "IPN Data Files|*.ipn";
            // With DefaultExt ".ipn", a name typed without an extension is saved as, for example,
            // "test.ipn".
            dlg.AddExtension = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ipnData.Save(dlg.FileName);
            }

        }

        /// <summary>
        /// Called when the load data menu item is clicked
        /// </summary>
        private void loadDataToolStripMenuItem_Click(object sender, EventArgs e)
        {

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Load IPN Data";
            dlg.CheckFileExists = true;
            dlg.Filter = "IPN Data Files|*.ipn";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ipnData = Ipn.Load(dlg.FileName);
                if (autoGenerateTxnIdsToolStripMenuItem.Checked)
                {
                    ipnData.GenerateIDs();
                }
                // The loaded file decides the concrete Ipn subclass, so the menu ticks follow its
                // type. If no Tag matches that type's full name, every item is left unticked.
                SetCheckedIpnClass(ipnData.GetType().FullName);
                _grid.SelectedObject = ipnData;
            }

        }

        /// <summary>
        /// Called the select the specified IPN class for testing
        /// </summary>
        /// <param name="typeName">the type name for the class to select</param>
        private void SetIpnClass(string typeName)
        {
            // Choosing the transaction already in use keeps the current object, so edits in the
            // grid are not lost.
            if (ipnData.GetType().FullName != typeName)
            {
                // Each menu Tag must be the full name of an Ipn subclass in this assembly with a
                // public parameterless constructor, such as "IpnTestTool.CartIpn".
                ipnData = (Ipn)Assembly.GetExecutingAssembly().CreateInstance(typeName);
                if (autoGenerateTxnIdsToolStripMenuItem.Checked)
                {
                    ipnData.GenerateIDs();
                }
                _grid.SelectedObject = ipnData;
            }
        }

        /// <summary>
        /// Checks only the specified IPN class and unchecks the rest
        /// </summary>
        /// <param name="typeName">the type name of the IPN class to check</param>
        private void SetCheckedIpnClass(String typeName)
        {
            // Separators are not ToolStripMenuItems and are skipped. Items are matched by their
            // Tag, not their text.
            foreach (ToolStripItem tsi in transactionToolStripMenuItem.DropDownItems)
            {
                if (tsi is ToolStripMenuItem)
                {
                    (tsi as ToolStripMenuItem).Checked =(typeName == (tsi.Tag as string));
                }
            }
        }

        /// <summary>
        /// Called when an IPN class is selected from the menu
        /// </summary>
        private void ipnClassMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled the clicked item before this runs, so clicking the
            // current transaction would untick it; SetCheckedIpnClass ticks it again.
            string typeName = (sender as ToolStripMenuItem).Tag as string;
            SetCheckedIpnClass(typeName);
            SetIpnClass(typeName);
        }

        /// <summary>
        /// Called when the generate IDs menu item is clicked
        /// </summary>
        private void generateIDsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ipnData.GenerateIDs();
            _grid.Refresh();
        }

        /// <summary>
        /// Called when the Generate Sample Data menu item is clicked
        /// </summary>
        private void generateSampleDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Payment data is calculated after the sample values are loaded, so the derived fields
            // match them.
            ipnData.LoadSampleData();
            ipnData.CalculatePaymentData();
            _grid.Refresh();
        }

        /// <summary>
        /// Called when the Calculate Payment Data menu item is clicked
        /// </summary>
        private void calculatePaymentDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ipnData.CalculatePaymentData();
            _grid.Refresh();
        }

        /// <summary>
        /// called when the about menu item is clicked
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {

            AboutDialog aboutForm = new AboutDialog();
            aboutForm.ShowDialog();

        }

        /// <summary>
        /// called when the exit menu item is clicked
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Called when the Help Reference menu item is clicked
        /// </summary>
        private void helpReferenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The help file is looked for in the parent of the startup folder. Any failure,
                // such as a missing file, is shown to the user instead of being thrown.
                System.Diagnostics.Process.Start(System.IO.Path.Combine(System.IO.Directory.GetParent(Application.StartupPath).FullName,"IPN.chm"));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(String.Format(Properties.Resources.HelpErrorMsg, ex.Message),
                                                    Properties.Resources.HelpErrorTitle,
                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Error);
            }

        }

    }
}
