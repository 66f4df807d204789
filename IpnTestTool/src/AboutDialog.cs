/*
 * Builds the About box entirely in code. It shows a 48-pixel image from the project resources and
 * a label with the product name and this assembly's version. An OK button closes it with
 * DialogResult.OK.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace IpnTestTool
{
    /// <summary>
    /// Shows the program's image, name and version
    /// </summary>
    public class AboutDialog : Form
    {
        public AboutDialog()
        {
            PictureBox image = new PictureBox();
            image.Image = Properties.Resources.IPN_48;
            image.Location = new Point(12, 12);
            image.Size = new Size(48, 48);

            Label nameLabel = new Label();
            nameLabel.Location = new Point(72, 12);
            nameLabel.Size = new Size(220, 48);
            // The "\n" puts the version on a second line; the label is 48 pixels tall so both
            // lines fit beside the image.
            nameLabel.Text = string.Format("{0}\nVersion {1}", Application.ProductName,
                Assembly.GetExecutingAssembly().GetName().Version);

            Button okButton = new Button();
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(217, 72);
            okButton.Text = "OK";

            // AcceptButton lets Enter close it with OK. CenterParent only takes effect when it is
            // shown with an owner, as with ShowDialog.
            this.AcceptButton = okButton;
            this.ClientSize = new Size(304, 107);
            this.Controls.AddRange(new Control[] { image, nameLabel, okButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
        }
    }
}
