/*
 * Shows one check box loaded from Settings.RestoreTabs. Accept writes it back and always returns
 * true. Cancel leaves the setting as it was until the tabs are next restored at start.
 */
using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Edits the tab option: whether the open section tabs come back at the next start.
    /// </summary>
    public class TabOptions : OKCancelForm
    {
        private CheckBox chkRestoreTabs;

        public TabOptions()
        {
            InitializeComponent();
            chkRestoreTabs.Checked = Settings.RestoreTabs;
        }

        private void InitializeComponent()
        {
            this.chkRestoreTabs = new CheckBox();
            this.SuspendLayout();
            this.chkRestoreTabs.Location = new System.Drawing.Point(12, 12);
            this.chkRestoreTabs.Name = "chkRestoreTabs";
            this.chkRestoreTabs.Size = new System.Drawing.Size(276, 24);
            this.chkRestoreTabs.Text = "Reopen my MPMM tabs when MPMM starts";
            this.ClientSize = new System.Drawing.Size(300, 83);
            this.Controls.Add(this.chkRestoreTabs);
            this.Name = "TabOptions";
            this.Text = "MPMM Tab Options";
            this.ResumeLayout(false);
        }

        protected override bool Accept()
        {
            Settings.RestoreTabs = chkRestoreTabs.Checked;
            return true;
        }
    }
}
