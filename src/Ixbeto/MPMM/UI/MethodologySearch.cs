/*
 * Searches the pages of the Methodology field, which must be set before Search is clicked. Each
 * click builds a new result list and shows it through the base class's ShowPages.
 */
using System;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Finds the pages of Methodology whose name, summary or content hold every word typed; the
    /// chosen one becomes Document.
    /// </summary>
    public class MethodologySearch : PageListForm
    {
        public Methodology Methodology;
        private TextBox txtSearch;
        private Button btnSearch;

        public MethodologySearch()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtSearch = new TextBox();
            this.btnSearch = new Button();
            this.SuspendLayout();
            this.txtSearch.Location = new System.Drawing.Point(12, 12);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(239, 20);
            this.btnSearch.Location = new System.Drawing.Point(257, 10);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.lbPages.Location = new System.Drawing.Point(12, 42);
            this.lbPages.Size = new System.Drawing.Size(320, 270);
            this.AcceptButton = this.btnSearch;
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.btnSearch);
            this.Name = "MethodologySearch";
            this.Text = "Search";
            this.ResumeLayout(false);
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Words are split on spaces only and lowered; for example, "Risk  Plan" gives [risk,
            // plan].
            string[] words = txtSearch.Text.ToLower().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            DocumentBaseCollection found = new DocumentBaseCollection();
            foreach (DocumentBase page in DocumentController.ListDocuments(Methodology.ID, true))
            {
                // Each listed page is loaded in full so its content can be read, which means one
                // load per page in the methodology.
                if (matches(DocumentController.GetDocument(page.ID, true), words))
                    found.Add(page);
            }
            ShowPages(found);
        }

        /// <summary>
        /// True when each word (lower case) is in the page's name, summary or content, ignoring
        /// case; no words match nothing.
        /// </summary>
        private static bool matches(Document doc, string[] words)
        {
            // Lowering the joined text to match the lowered words gives a case-blind substring
            // test, so "plan" also matches "planning".
            string text = (doc.Name + " " + doc.Summary + " " + doc.Content).ToLower();
            foreach (string word in words)
            {
                if (text.IndexOf(word) < 0)
                    return false;
            }
            return words.Length > 0;
        }
    }
}
