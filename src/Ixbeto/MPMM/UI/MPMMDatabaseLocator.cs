/*
 * A modal dialog that asks for a folder path, typed or picked in a folder browser, and on OK
 * copies it into the public path field for the caller to read after the dialog closes. Its prompt
 * text depends on whether it is opened for single-user or multi-user use.
 */
using System;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Asks for the folder of the MPMM database; OK puts the chosen folder in path.
    /// </summary>
    public class MPMMDatabaseLocator : Form
    {
        public string path = "";
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.FolderBrowserDialog fbdPath;

        public MPMMDatabaseLocator(bool isSingleUser)
        {
            InitializeComponent();
            if (isSingleUser)
                this.lblInfo.Text = "Select the folder that holds, or will hold, your MPMM database.";
            else
                this.lblInfo.Text = "Select the shared folder that holds, or will hold, the MPMM database for all users of this multi-user version.";
        }

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.fbdPath = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            //
            // lblInfo
            //
            this.lblInfo.Location = new System.Drawing.Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(416, 36);
            //
            // txtPath
            //
            this.txtPath.Location = new System.Drawing.Point(12, 56);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(328, 20);
            this.txtPath.TabIndex = 0;
            //
            // btnBrowse
            //
            this.btnBrowse.Location = new System.Drawing.Point(348, 54);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(80, 24);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            //
            // btnOK
            //
            this.btnOK.Location = new System.Drawing.Point(260, 92);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(348, 92);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            //
            // fbdPath
            //
            this.fbdPath.Description = "Select the MPMM database folder";
            //
            // MPMMDatabaseLocator
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(440, 128);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MPMMDatabaseLocator";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Locate the MPMM Database";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            // The browser opens at the typed path, so any existing entry is the starting point.
            this.fbdPath.SelectedPath = this.txtPath.Text;
            if (this.fbdPath.ShowDialog(this) == DialogResult.OK)
                this.txtPath.Text = this.fbdPath.SelectedPath;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The text is taken as typed, and Cancel leaves path as its initial empty string.
            this.path = this.txtPath.Text;
            this.DialogResult = DialogResult.OK;
        }
    }
}
