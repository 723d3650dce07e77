/*
 * Builds a fixed-size dialog with a message, OK, Cancel and a "Don't show this again" box. Enter
 * and Escape press OK and Cancel, which set the dialog result, and DontShowAgain reads the box's
 * current state.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// A warning with OK/Cancel and a "Don't show this again" box.
    /// </summary>
    public class OptionalWarning : Form
    {
        private Label lblMessage;
        private CheckBox chkDontShow;
        private Button btnOK;
        private Button btnCancel;

        public OptionalWarning(string caption, string message)
        {
            InitializeComponent();
            this.Text = caption;
            this.lblMessage.Text = message;
        }

        public bool DontShowAgain
        {
            get { return chkDontShow.Checked; }
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.chkDontShow = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(300, 40);
            this.chkDontShow.Location = new Point(12, 56);
            this.chkDontShow.Size = new Size(200, 20);
            this.chkDontShow.Text = "Don't show this again";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(156, 84);
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(237, 84);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 118);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.chkDontShow);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
