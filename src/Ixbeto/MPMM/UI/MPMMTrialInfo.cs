/*
 * Shows a given page in a content view above a Close button. Choosing a link in the view loads the
 * chosen page, fetched by its id, into the same view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// The trial introduction window: a content view showing the given page.
    /// </summary>
    public class MPMMTrialInfo : Form
    {
        private ContentManagerEx cvInfo;
        private Button btnClose;

        public MPMMTrialInfo(Document doc)
        {
            InitializeComponent();
            this.cvInfo.LoadContent(doc);
        }

        private void InitializeComponent()
        {
            this.cvInfo = new ContentManagerEx();
            this.btnClose = new Button();
            this.cvInfo.Dock = DockStyle.Fill;
            this.cvInfo.ContentSelected += new ContentSelectedEventHandler(this.cvInfo_ContentSelected);
            this.btnClose.Dock = DockStyle.Bottom;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.ClientSize = new Size(560, 440);
            this.Controls.Add(this.cvInfo);
            this.Controls.Add(this.btnClose);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "MPMM Free Trial";
        }

        private void cvInfo_ContentSelected(ContentSelectedEventArgs e)
        {
            // The window never navigates elsewhere; each selection replaces the page being shown.
            this.cvInfo.LoadContent(DocumentController.GetDocument(e.Content.ID));
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
