/*
 * Lists the methodologies from ListAll with a check box each, checked when the methodology is not
 * hidden. On OK it writes each box back as that methodology's hidden flag and reloads the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Chooses which methodologies the tree shows (checked = shown); OK reloads the tree.
    /// </summary>
    public class HideMethodologies : OKCancelForm
    {
        private List<Methodology> _methodologies;
        private Label lblInfo;
        private CheckedListBox clbMethodologies;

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
            this.SuspendLayout();
            this.lblInfo.Location = new System.Drawing.Point(12, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(276, 20);
            this.lblInfo.Text = "Show these methodologies in the MPMM tree:";
            this.clbMethodologies.CheckOnClick = true;
            this.clbMethodologies.Location = new System.Drawing.Point(12, 32);
            this.clbMethodologies.Name = "clbMethodologies";
            this.clbMethodologies.Size = new System.Drawing.Size(276, 154);
            this.ClientSize = new System.Drawing.Size(300, 231);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.clbMethodologies);
            this.Name = "HideMethodologies";
            this.Text = "Hide/Show Methodologies";
            this.ResumeLayout(false);
        }

        protected override bool Accept()
        {
            // Item i matches _methodologies[i] because the constructor filled the list in that
            // order, and an unchecked box sets hidden.
            for (int i = 0; i < _methodologies.Count; i++)
                MethodologyController.SetHidden(_methodologies[i].ID, !clbMethodologies.GetItemChecked(i));
            ContentTreeController.ReloadTree();
            return true;
        }
    }
}
