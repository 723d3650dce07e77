/*
 * Lists page names for the user to pick from. Subclasses fill the list through ShowPages, and
 * Accept maps the selected row back to its page and loads it as a full Document.
 */
using System;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// A list of pages to choose from: a double click or OK sets Document to the chosen page and
    /// closes with OK. MethodologySearch and MethodologyIndex fill the list.
    /// </summary>
    public class PageListForm : OKCancelForm
    {
        public Document Document;
        private DocumentBaseCollection _pages = new DocumentBaseCollection();
        protected ListBox lbPages;

        public PageListForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbPages = new ListBox();
            this.SuspendLayout();
            this.lbPages.IntegralHeight = false;
            this.lbPages.Location = new System.Drawing.Point(12, 12);
            this.lbPages.Name = "lbPages";
            this.lbPages.Size = new System.Drawing.Size(320, 300);
            this.lbPages.DoubleClick += new System.EventHandler(this.btnOK_Click);
            this.btnOK.Text = "Open";
            this.ClientSize = new System.Drawing.Size(344, 357);
            this.Controls.Add(this.lbPages);
            this.Name = "PageListForm";
            this.ResumeLayout(false);
        }

        protected void ShowPages(DocumentBaseCollection pages)
        {
            // _pages must keep the same order as the list rows, because Accept indexes into it
            // with the selected row number.
            _pages = pages;
            lbPages.Items.Clear();
            foreach (DocumentBase page in pages)
                lbPages.Items.Add(page.Name);
        }

        protected override bool Accept()
        {
            // With no row selected, Document is left unchanged and false is returned.
            if (lbPages.SelectedIndex < 0)
                return false;
            Document = DocumentController.GetDocument(_pages[lbPages.SelectedIndex].ID, true);
            return true;
        }
    }
}
