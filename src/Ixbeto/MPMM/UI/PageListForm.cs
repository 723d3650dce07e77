using System;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// A list of pages to choose from: a double click or OK sets Document to the chosen page and
    /// closes with OK. MethodologySearch and MethodologyIndex fill the list.
    /// </summary>
    public class PageListForm : Form
    {
        public Document Document;
        protected DocumentBaseCollection _pages = new DocumentBaseCollection();
        protected ListBox lbPages;
        protected Button btnOK;
        protected Button btnCancel;

        public PageListForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbPages = new ListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lbPages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lbPages.IntegralHeight = false;
            this.lbPages.Location = new System.Drawing.Point(12, 12);
            this.lbPages.Name = "lbPages";
            this.lbPages.Size = new System.Drawing.Size(320, 300);
            this.lbPages.DoubleClick += new System.EventHandler(this.btnOK_Click);
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(176, 322);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "Open";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(257, 322);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(344, 357);
            this.Controls.Add(this.lbPages);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PageListForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        protected void ShowPages(DocumentBaseCollection pages)
        {
            _pages = pages;
            lbPages.Items.Clear();
            foreach (DocumentBase page in pages)
                lbPages.Items.Add(page.Name);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lbPages.SelectedIndex < 0)
                return;
            Document = DocumentController.GetDocument(_pages[lbPages.SelectedIndex].ID, true);
            this.DialogResult = DialogResult.OK;
        }
    }
}
