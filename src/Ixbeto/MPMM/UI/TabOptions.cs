using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Edits the tab option: whether the open section tabs come back at the next start.
    /// </summary>
    public class TabOptions : Form
    {
        private CheckBox chkRestoreTabs;
        private Button btnOK;
        private Button btnCancel;

        public TabOptions()
        {
            InitializeComponent();
            chkRestoreTabs.Checked = Settings.RestoreTabs;
        }

        private void InitializeComponent()
        {
            this.chkRestoreTabs = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.chkRestoreTabs.Location = new System.Drawing.Point(12, 12);
            this.chkRestoreTabs.Name = "chkRestoreTabs";
            this.chkRestoreTabs.Size = new System.Drawing.Size(270, 24);
            this.chkRestoreTabs.Text = "Reopen my MPMM tabs when MPMM starts";
            this.btnOK.Location = new System.Drawing.Point(126, 48);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(207, 48);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(294, 83);
            this.Controls.Add(this.chkRestoreTabs);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TabOptions";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "MPMM Tab Options";
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Settings.RestoreTabs = chkRestoreTabs.Checked;
            this.DialogResult = DialogResult.OK;
        }
    }
}
