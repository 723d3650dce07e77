using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Chooses which methodologies the tree shows (checked = shown); the tree reads the choice
    /// when it next loads its roots.
    /// </summary>
    public class HideMethodologies : Form
    {
        private List<Methodology> _methodologies;
        private Label lblInfo;
        private CheckedListBox clbMethodologies;
        private Button btnOK;
        private Button btnCancel;

        public HideMethodologies()
        {
            InitializeComponent();
            _methodologies = MethodologyController.ListAll(true);
            foreach (Methodology methodology in _methodologies)
                clbMethodologies.Items.Add(methodology.Name, !methodology.IsHidden);
        }

        private void InitializeComponent()
        {
            this.lblInfo = new Label();
            this.clbMethodologies = new CheckedListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblInfo.Location = new System.Drawing.Point(12, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(270, 20);
            this.lblInfo.Text = "Show these methodologies in the MPMM tree:";
            this.clbMethodologies.CheckOnClick = true;
            this.clbMethodologies.Location = new System.Drawing.Point(12, 32);
            this.clbMethodologies.Name = "clbMethodologies";
            this.clbMethodologies.Size = new System.Drawing.Size(270, 154);
            this.btnOK.Location = new System.Drawing.Point(126, 196);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(207, 196);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(294, 231);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.clbMethodologies);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HideMethodologies";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Hide/Show Methodologies";
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < _methodologies.Count; i++)
                MethodologyController.SetHidden(_methodologies[i].ID, !clbMethodologies.GetItemChecked(i));
            this.DialogResult = DialogResult.OK;
        }
    }
}
