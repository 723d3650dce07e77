/*
 * A fixed-size dialog, centered on the screen, with a message about printing in the full version,
 * a link that opens a web page through Browser.Launch, and an OK button that returns
 * DialogResult.OK and answers Enter.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    public enum MPMMAction { Print }

    /// <summary>
    /// Tells a trial user that the action comes with the full version.
    /// </summary>
    public class BuyNow : Form
    {
        private Label lblMessage;
        private LinkLabel lnkBuy;
        private Button btnOK;

        public BuyNow(MPMMAction action)
        {
            InitializeComponent();
            this.lblMessage.Text = "Printing this page comes with the full version of MPMM.";
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.lnkBuy = new LinkLabel();
            this.btnOK = new Button();
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(300, 36);
            this.lnkBuy.Location = new Point(12, 52);
            this.lnkBuy.Size = new Size(200, 20);
            this.lnkBuy.Text = "Buy the full version of MPMM";
            this.lnkBuy.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkBuy_LinkClicked);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(237, 80);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(324, 114);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lnkBuy);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "MPMM Full Version";
        }

        private void lnkBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Browser.Launch("http://www.support-site.example");
        }
    }
}
