// STAND-IN for the licensing library whose namespace the IPN Test Tool names (a library of the
// maker's that no registry serves). It holds only the members MainForm calls. Like any licence
// server's stand-in it always refuses: GetLicense gives no licence and a typed key is never
// authenticated, so the tool runs as an evaluation.
using System.Drawing;
using System.Windows.Forms;

namespace Infralution.Licensing.Forms
{
    public enum AuthenticatedLicenseStatus
    {
        Licensed
    }

    public enum EvaluationDialogResult
    {
        Continue,
        Install,
        Closed
    }

    public class AuthenticatedLicense
    {
        public AuthenticatedLicenseStatus Status { get; private set; }
    }

    public class AuthenticatedLicenseProvider
    {
        public AuthenticatedLicenseProvider(string licenseParameters, string licenseFile)
        {
        }

        /// <summary>No licence can be authenticated here: always null.</summary>
        public AuthenticatedLicense GetLicense()
        {
            return null;
        }

        public void StartBackgroundReauthentication()
        {
        }

        public void StopBackgroundReauthentication()
        {
        }
    }

    public class RegistryEvaluationMonitor
    {
        public RegistryEvaluationMonitor(string productId)
        {
        }
    }

    /// <summary>Shows the evaluation message with Continue and Install buttons.</summary>
    public class EvaluationDialog : Form
    {
        private Label _message = new Label();

        public EvaluationDialog(RegistryEvaluationMonitor monitor)
        {
            _message.SetBounds(12, 12, 360, 60);
            Controls.Add(_message);
            AddButton("Continue", DialogResult.OK, 216);
            AddButton("Install", DialogResult.Yes, 297);
            ClientSize = new Size(384, 115);
            Text = "Evaluation";
        }

        public string EvaluationMessage
        {
            get { return _message.Text; }
            set { _message.Text = value; }
        }

        private void AddButton(string text, DialogResult result, int left)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            button.SetBounds(left, 80, 75, 23);
            Controls.Add(button);
        }

        public new EvaluationDialogResult ShowDialog()
        {
            DialogResult result = base.ShowDialog();
            if (result == DialogResult.OK)
                return EvaluationDialogResult.Continue;
            if (result == DialogResult.Yes)
                return EvaluationDialogResult.Install;
            return EvaluationDialogResult.Closed;
        }
    }

    /// <summary>Asks for a licence key, which the stand-in cannot authenticate.</summary>
    public class AuthenticatedLicenseInstallForm : Form
    {
        public AuthenticatedLicense ShowDialog(AuthenticatedLicenseProvider provider, AuthenticatedLicense license)
        {
            Label label = new Label();
            label.Text = "License Key:";
            label.SetBounds(12, 15, 80, 20);
            TextBox key = new TextBox();
            key.SetBounds(95, 12, 277, 20);
            Button install = new Button();
            install.Text = "Install";
            install.DialogResult = DialogResult.OK;
            install.SetBounds(297, 45, 75, 23);
            Controls.AddRange(new Control[] { label, key, install });
            ClientSize = new Size(384, 80);
            Text = "Install License";
            base.ShowDialog();
            return license;
        }
    }
}
