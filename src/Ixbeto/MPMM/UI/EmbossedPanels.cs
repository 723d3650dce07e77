/*
 * Builds framed side panels: a base control stacks a dark title bar with a close button over a
 * body that subclasses supply, and two subclasses fill that body, one with links to related
 * documents and the other with a document's summary text. Clicking close only raises the Close
 * event, and the owner decides what happens next.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// A title bar with a close button over a white body.
    /// </summary>
    public class EmbossedPanel : UserControl
    {
        public event EventHandler Close;
        private Panel _titleBar;
        private Label _title;
        private Button _btnClose;

        protected EmbossedPanel(string title)
        {
            InitializeComponent();
            this._title.Text = title;
        }

        /// <summary>
        /// The close button is added after the title, so it sits behind it in z-order and is docked
        /// first, taking the right 20 pixels before the title fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this._titleBar = new Panel();
            this._title = new Label();
            this._btnClose = new Button();
            this._titleBar.BackColor = Color.FromArgb(40, 63, 133);
            this._titleBar.Dock = DockStyle.Top;
            this._titleBar.Height = 20;
            this._titleBar.Controls.Add(this._title);
            this._titleBar.Controls.Add(this._btnClose);
            this._title.Dock = DockStyle.Fill;
            this._title.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            this._title.ForeColor = Color.White;
            this._title.TextAlign = ContentAlignment.MiddleLeft;
            this._btnClose.Dock = DockStyle.Right;
            this._btnClose.FlatStyle = FlatStyle.Flat;
            this._btnClose.FlatAppearance.BorderSize = 0;
            // Mono draws no text in a button this small with the default font.
            this._btnClose.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            this._btnClose.ForeColor = Color.White;
            this._btnClose.Text = "x";
            this._btnClose.Width = 20;
            this._btnClose.Click += new EventHandler(this.btnClose_Click);
            this.BackColor = Color.White;
            this.Controls.Add(this._titleBar);
        }

        /// <summary>
        /// Adds the body under the title bar.
        /// </summary>
        protected void AddBody(Control body)
        {
            body.Dock = DockStyle.Fill;
            Controls.Add(body);
            // Docking lays out the back-most controls first, so bringing the body to the front
            // makes it fill only the space that the top-docked title bar leaves.
            body.BringToFront();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (Close != null)
                Close(this, EventArgs.Empty);
        }
    }

    public class RelatedContentEmbossedPanel : EmbossedPanel
    {
        public event ContentSelectedEventHandler ContentSelected;
        private FlowLayoutPanel _list;

        public RelatedContentEmbossedPanel() : base("Related Topics")
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this._list = new FlowLayoutPanel();
            this._list.AutoScroll = true;
            this._list.FlowDirection = FlowDirection.TopDown;
            this._list.WrapContents = false;
            this.AddBody(this._list);
        }

        public void LoadDocuments(Document doc)
        {
            // Clearing first keeps repeated loads from piling up links, and each link's Tag holds
            // its document so the click handler can pass it on.
            Clear();
            foreach (DocumentBase related in DocumentController.ListRelated(doc.ID, true))
            {
                LinkLabel link = new LinkLabel();
                link.AutoSize = true;
                link.UseMnemonic = false;
                link.Text = related.Name;
                link.Tag = related;
                link.LinkClicked += new LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
                _list.Controls.Add(link);
            }
        }

        public void Clear()
        {
            ContentManagerEx.RemoveControls(_list.Controls, 0);
        }

        private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ContentSelected != null)
                ContentSelected(new ContentSelectedEventArgs((DocumentBase)((LinkLabel)sender).Tag));
        }
    }

    public class PageInfoEmbossedPanel : EmbossedPanel
    {
        private Label _summary;

        public PageInfoEmbossedPanel() : base("Page Summary")
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this._summary = new Label();
            this._summary.Padding = new Padding(4);
            this._summary.UseMnemonic = false;
            this.AddBody(this._summary);
        }

        public void LoadContent(Document doc)
        {
            _summary.Text = doc.Summary;
        }

        public void Clear()
        {
            _summary.Text = "";
        }
    }
}
