using System;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// A fixed dialogue with OK and Cancel at its bottom right; OK closes it with OK when Accept
    /// has taken the values.
    /// </summary>
    public class OKCancelForm : Form
    {
        protected Button btnOK;
        protected Button btnCancel;

        public OKCancelForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(300, 100);
            this.btnOK.Location = new System.Drawing.Point(132, 65);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(213, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Puts OK and Cancel at the bottom right of the size the dialogue chose.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            btnOK.Location = new System.Drawing.Point(ClientSize.Width - 168, ClientSize.Height - 35);
            btnCancel.Location = new System.Drawing.Point(ClientSize.Width - 87, ClientSize.Height - 35);
            base.OnLoad(e);
        }

        /// <summary>
        /// Takes the dialogue's values; false keeps it open.
        /// </summary>
        protected virtual bool Accept()
        {
            return true;
        }

        protected void btnOK_Click(object sender, EventArgs e)
        {
            if (Accept())
                this.DialogResult = DialogResult.OK;
        }
    }
}
