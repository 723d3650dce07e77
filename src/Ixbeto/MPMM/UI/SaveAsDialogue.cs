/*
 * Collects the settings for saving a page as a new one. The constructor fills one drop-down with
 * the non-core methodologies and another with every ContentType value. Accept copies the choices
 * into public fields for the caller to read after OK. _methodologies matches the methodology
 * drop-down row for row, so a selected index gives the right ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Asks for the name, methodology (not core), type and whether child pages are copied when a
    /// page is saved as a new one.
    /// </summary>
    public class SaveAsDialogue : OKCancelForm
    {
        public string NewDocumentName;
        public int MethodologyID;
        public ContentType DocumentType;
        public bool CopyChildren;
        private List<Methodology> _methodologies = new List<Methodology>();
        private Label lblName;
        private TextBox txtName;
        private Label lblMethodology;
        private ComboBox cboMethodology;
        private Label lblType;
        private ComboBox cboType;
        private CheckBox chkCopyChildren;

        public SaveAsDialogue(ContentType type)
        {
            InitializeComponent();
            foreach (Methodology methodology in MethodologyController.ListAll(true))
            {
                if (!methodology.IsCore)
                {
                    _methodologies.Add(methodology);
                    cboMethodology.Items.Add(methodology.Name);
                }
            }
            // If there is no non-core methodology, nothing is selected here, so Accept always
            // returns false.
            if (_methodologies.Count > 0)
                cboMethodology.SelectedIndex = 0;
            foreach (ContentType value in Enum.GetValues(typeof(ContentType)))
                cboType.Items.Add(value);
            // The items are boxed enum values, so the caller's type is found among them by
            // equality.
            cboType.SelectedItem = type;
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblMethodology = new Label();
            this.cboMethodology = new ComboBox();
            this.lblType = new Label();
            this.cboType = new ComboBox();
            this.chkCopyChildren = new CheckBox();
            this.SuspendLayout();
            this.lblName.Location = new System.Drawing.Point(12, 15);
            this.lblName.Size = new System.Drawing.Size(90, 20);
            this.lblName.Text = "Page name:";
            this.txtName.Location = new System.Drawing.Point(108, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(220, 20);
            this.lblMethodology.Location = new System.Drawing.Point(12, 44);
            this.lblMethodology.Size = new System.Drawing.Size(90, 20);
            this.lblMethodology.Text = "Methodology:";
            this.cboMethodology.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboMethodology.Location = new System.Drawing.Point(108, 41);
            this.cboMethodology.Name = "cboMethodology";
            this.cboMethodology.Size = new System.Drawing.Size(220, 21);
            this.lblType.Location = new System.Drawing.Point(12, 73);
            this.lblType.Size = new System.Drawing.Size(90, 20);
            this.lblType.Text = "Page type:";
            this.cboType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboType.Location = new System.Drawing.Point(108, 70);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(220, 21);
            this.chkCopyChildren.Location = new System.Drawing.Point(108, 99);
            this.chkCopyChildren.Name = "chkCopyChildren";
            this.chkCopyChildren.Size = new System.Drawing.Size(220, 24);
            this.chkCopyChildren.Text = "Copy the child pages too";
            this.ClientSize = new System.Drawing.Size(340, 169);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblMethodology);
            this.Controls.Add(this.cboMethodology);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cboType);
            this.Controls.Add(this.chkCopyChildren);
            this.Name = "SaveAsDialogue";
            this.Text = "Save Page As";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stays open until a name is typed and a methodology chosen.
        /// </summary>
        protected override bool Accept()
        {
            // A name made only of spaces counts as empty. The trimmed name is the one stored.
            if (txtName.Text.Trim() == "" || cboMethodology.SelectedIndex < 0)
                return false;
            NewDocumentName = txtName.Text.Trim();
            MethodologyID = _methodologies[cboMethodology.SelectedIndex].ID;
            DocumentType = (ContentType)cboType.SelectedItem;
            CopyChildren = chkCopyChildren.Checked;
            return true;
        }
    }
}
