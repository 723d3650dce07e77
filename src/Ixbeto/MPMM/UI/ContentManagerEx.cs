/*
 * Shows one page and lets it be edited or printed. LoadContent keeps only the title on the page
 * panel and adds a new LinkLabel, which showHtml fills with plain text and links; it then adds the
 * page's images and sizes both labels in layoutPage. BeginEdit swaps in the edit panel, and
 * SaveEdit writes the text boxes into the loaded Document, stores it, reloads the view and raises
 * DocumentChanged. A link click resolves its href to a page and raises ContentSelected, or
 * OpenInNewTabSelected through the right-click menu. Printing keeps its place between printed
 * pages in _printPos.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    public delegate void OpenNewTabEventHandler(OpenNewTabEventArgs e);

    public class OpenNewTabEventArgs : System.EventArgs
    {
        public int DocumentID;
        /// <summary>
        /// True from "Open in new tab", false from "Open in background tab".
        /// </summary>
        public bool OpenInForeground;
    }

    /// <summary>
    /// Shows a page as text (no WebBrowser under Mono): its name in bold, then its HTML (less the
    /// h1 heading, which repeats the name) as the text of a LinkLabel whose links are the page's
    /// anchors, followed by the page's images from its resources folder.
    /// Holds the edit mode that ContentController.DoEdit starts, and the page's PrintDocument.
    /// </summary>
    public class ContentManagerEx : UserControl
    {
        public event ContentSelectedEventHandler ContentSelected;
        public event DocumentChangedEventHandler DocumentChanged;
        public event OpenNewTabEventHandler OpenInNewTabSelected;
        /// <summary>
        /// When true, LoadContent shows only the summary and a notice for page types other than
        /// ActivityPage, Methodology, ProcessOverview and Gallery.
        /// </summary>
        public bool IsTrial;

        /// <summary>
        /// Drops comments and whole head, script, style, title and h1 elements. The backreference
        /// makes the closing tag match the opening name, and Singleline lets a match span lines, so
        /// "&lt;h1&gt;Plan&lt;/h1&gt;&lt;p&gt;Steps" becomes "&lt;p&gt;Steps".
        /// </summary>
        private static readonly Regex _skip = new Regex(@"<!--.*?-->|<(head|script|style|title|h1)\b.*?</\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex _tag = new Regex(@"<(/?)(\w+)([^>]*)>");
        /// <summary>
        /// Takes a double-quoted, single-quoted or bare value. Only one group captures, so joining
        /// all three gives the value.
        /// </summary>
        private static readonly Regex _href = new Regex("href\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))", RegexOptions.IgnoreCase);
        private static readonly Regex _space = new Regex(@"\s+");
        /// <summary>
        /// Names are padded with spaces, as showHtml pads the tag name, so IndexOf matches whole
        /// names only: " p " is found, " b " is not.
        /// </summary>
        private const string BlockTags = " p div h1 h2 h3 h4 h5 h6 ul ol table ";
        private const string LineTags = " br tr li ";

        private Document _doc;
        private bool _editing;
        private string _originalSummary;
        private string _originalContent;
        private DocumentBase _menuTarget;
        /// <summary>
        /// Where in the title-plus-text string the next printed page begins.
        /// </summary>
        private int _printPos;
        private PrintDocument _printDoc;
        /// <summary>
        /// Holds the title at index 0, then the LinkLabel and the pictures; LoadContent keeps only
        /// the first control.
        /// </summary>
        private FlowLayoutPanel _page;
        private Label _title;
        private LinkLabel _text;
        private Panel _edit;
        private Label _lblSummary;
        private TextBox _txtSummary;
        private Label _lblContent;
        private TextBox _txtContent;
        private Panel _buttons;
        private Button _btnSave;
        private Button _btnCancel;
        private ContextMenuStrip _linkMenu;
        private ToolStripMenuItem _miNewTab;
        private ToolStripMenuItem _miBackgroundTab;

        public ContentManagerEx()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The edit panel's controls are added in reverse of their screen order. Docking lays out
        /// the last-added control first, so the Fill text box gets whatever space is left.
        /// </summary>
        private void InitializeComponent()
        {
            this._printDoc = new PrintDocument();
            this._page = new FlowLayoutPanel();
            this._title = new Label();
            this._edit = new Panel();
            this._lblSummary = new Label();
            this._txtSummary = new TextBox();
            this._lblContent = new Label();
            this._txtContent = new TextBox();
            this._buttons = new Panel();
            this._btnSave = new Button();
            this._btnCancel = new Button();
            this._linkMenu = new ContextMenuStrip();
            this._miNewTab = new ToolStripMenuItem();
            this._miBackgroundTab = new ToolStripMenuItem();
            this._printDoc.PrintPage += new PrintPageEventHandler(this.printDoc_PrintPage);
            this._page.AutoScroll = true;
            this._page.BackColor = Color.White;
            this._page.Dock = DockStyle.Fill;
            this._page.FlowDirection = FlowDirection.TopDown;
            this._page.WrapContents = false;
            this._page.Padding = new Padding(8);
            this._page.Controls.Add(this._title);
            this._page.Resize += new EventHandler(this.page_Resize);
            this._title.Font = new Font("Arial", 14F, FontStyle.Bold);
            this._title.ForeColor = Color.FromArgb(40, 63, 133);
            this._title.UseMnemonic = false;
            this.newText();
            this._edit.Dock = DockStyle.Fill;
            this._edit.Visible = false;
            this._edit.Controls.Add(this._txtContent);
            this._edit.Controls.Add(this._buttons);
            this._edit.Controls.Add(this._lblContent);
            this._edit.Controls.Add(this._txtSummary);
            this._edit.Controls.Add(this._lblSummary);
            this._lblSummary.Dock = DockStyle.Top;
            this._lblSummary.Text = "Summary:";
            this._txtSummary.Dock = DockStyle.Top;
            this._txtSummary.Multiline = true;
            this._txtSummary.Height = 60;
            this._lblContent.Dock = DockStyle.Top;
            this._lblContent.Text = "Page text (HTML):";
            this._txtContent.Dock = DockStyle.Fill;
            this._txtContent.Multiline = true;
            this._txtContent.AcceptsReturn = true;
            this._txtContent.ScrollBars = ScrollBars.Both;
            this._buttons.Dock = DockStyle.Bottom;
            this._buttons.Height = 32;
            this._buttons.Controls.Add(this._btnSave);
            this._buttons.Controls.Add(this._btnCancel);
            this._btnSave.Location = new Point(4, 4);
            this._btnSave.Text = "Save";
            this._btnSave.Click += new EventHandler(this.btnSave_Click);
            this._btnCancel.Location = new Point(84, 4);
            this._btnCancel.Text = "Cancel";
            this._btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this._miNewTab.Text = "Open in new tab";
            this._miNewTab.Click += new EventHandler(this.miNewTab_Click);
            this._miBackgroundTab.Text = "Open in background tab";
            this._miBackgroundTab.Click += new EventHandler(this.miBackgroundTab_Click);
            this._linkMenu.Items.AddRange(new ToolStripItem[] { this._miNewTab, this._miBackgroundTab });
            this.Controls.Add(this._page);
            this.Controls.Add(this._edit);
        }

        public Document LoadedDoc
        {
            get { return _doc; }
        }

        public bool IsEditing
        {
            get { return _editing; }
        }

        public bool HasChanges
        {
            // Only the final text is compared, so text that is edited and then restored counts as
            // unchanged.
            get { return _editing && (_txtSummary.Text != _originalSummary || _txtContent.Text != _originalContent); }
        }

        /// <summary>
        /// Shows the page (null clears the view) and leaves edit mode.
        /// </summary>
        public void LoadContent(Document doc)
        {
            _doc = doc;
            _editing = false;
            _edit.Visible = false;
            _page.Visible = true;
            RemoveControls(_page.Controls, 1);
            newText();
            _title.Text = doc == null ? "" : doc.Name;
            if (doc == null)
                _text.Text = "";
            else if (IsTrial && doc.DocumentType != ContentType.ActivityPage && doc.DocumentType != ContentType.Methodology
                && doc.DocumentType != ContentType.ProcessOverview && doc.DocumentType != ContentType.Gallery)
                _text.Text = doc.Summary + "\n\nThis page comes with the full version of MPMM.";
            else
            {
                showHtml(doc.Content);
                // Names that have no file in the page's folder are skipped.
                foreach (string name in DocumentImageController.ListNamesForDocument(doc))
                {
                    string path = Path.Combine(ContentController.PageFolder(doc), name);
                    if (File.Exists(path))
                    {
                        PictureBox picture = new PictureBox();
                        picture.SizeMode = PictureBoxSizeMode.AutoSize;
                        // Reading the bytes first leaves no file handle open while the picture is
                        // shown.
                        picture.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
                        _page.Controls.Add(picture);
                    }
                }
            }
            layoutPage();
        }

        /// <summary>
        /// Adds a new LinkLabel for the page text. Each page gets its own (the old one is disposed
        /// with the images), because Mono's LinkLabel keeps the index of its last focused link
        /// across Links.Clear() and fails on the next click or focus change. A new LinkLabel starts
        /// with one link over its whole text, so that is cleared.
        /// </summary>
        private void newText()
        {
            _text = new LinkLabel();
            _text.Links.Clear();
            _text.Font = new Font("Arial", 10F);
            _text.UseMnemonic = false;
            _text.LinkClicked += new LinkLabelLinkClickedEventHandler(this.text_LinkClicked);
            _page.Controls.Add(_text);
        }

        /// <summary>
        /// Removes and disposes the controls after the first keep ones.
        /// </summary>
        internal static void RemoveControls(Control.ControlCollection controls, int keep)
        {
            // Later controls move down after each removal, so the same index is removed each time:
            // keep 1 with four controls removes index 1 three times.
            while (controls.Count > keep)
            {
                Control control = controls[keep];
                controls.RemoveAt(keep);
                control.Dispose();
            }
        }

        public void LoadBlankContent()
        {
            LoadContent(null);
        }

        /// <summary>
        /// Puts the page's summary and HTML source into text boxes with Save and Cancel.
        /// </summary>
        public void BeginEdit(Document doc)
        {
            // LoadContent sets _doc and clears _editing, so edit mode must be set after it.
            LoadContent(doc);
            _txtSummary.Text = doc.Summary;
            _txtContent.Text = doc.Content;
            // Snapshots are read back from the boxes, so a null summary, which shows as empty,
            // still compares equal.
            _originalSummary = _txtSummary.Text;
            _originalContent = _txtContent.Text;
            _editing = true;
            _page.Visible = false;
            _edit.Visible = true;
        }

        public void SaveEdit()
        {
            // _doc may be the instance that ContentController.GetDocument hands out, so other
            // holders see the change.
            _doc.Summary = _txtSummary.Text;
            _doc.Content = _txtContent.Text;
            DocumentController.SaveDocument(_doc);
            // The view is redrawn out of edit mode before listeners, such as the summary panel,
            // hear of the change.
            LoadContent(_doc);
            if (DocumentChanged != null)
                DocumentChanged(new DocumentChangedEventArgs(_doc));
        }

        public void CancelEdit()
        {
            // Edits live only in the text boxes, so reloading the unchanged _doc discards them.
            LoadContent(_doc);
        }

        public void DoPageSetup()
        {
            PageSetupDialog dialog = new PageSetupDialog();
            dialog.Document = _printDoc;
            dialog.ShowDialog();
        }

        public void DoPrintContent()
        {
            PrintDialog dialog = new PrintDialog();
            dialog.Document = _printDoc;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _printPos = 0;
                _printDoc.Print();
            }
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Prints the title and text only, with no images and in the text font, starting where
            // the last printed page stopped.
            string text = (_title.Text + "\n\n" + _text.Text).Substring(_printPos);
            int chars;
            int lines;
            // chars is how many characters fit within the margins. With 5000 left and 1800
            // fitting, _printPos becomes 1800 and another page starts there.
            e.Graphics.MeasureString(text, _text.Font, e.MarginBounds.Size, StringFormat.GenericDefault, out chars, out lines);
            e.Graphics.DrawString(text, _text.Font, Brushes.Black, e.MarginBounds, StringFormat.GenericDefault);
            _printPos += chars;
            e.HasMorePages = chars < text.Length;
        }

        /// <summary>
        /// Turns the HTML into plain text: whitespace collapsed, block tags as line breaks, each
        /// anchor's text a link whose data is its href.
        /// </summary>
        private void showHtml(string html)
        {
            StringBuilder text = new StringBuilder();
            string href = null;
            int linkStart = 0;
            int pos = 0;
            // Null HTML counts as empty, and the skipped elements are removed before tags are
            // scanned.
            html = _skip.Replace(html == null ? "" : html, "");
            foreach (Match m in _tag.Matches(html))
            {
                appendText(text, html.Substring(pos, m.Index - pos));
                pos = m.Index + m.Length;
                string name = " " + m.Groups[2].Value.ToLower() + " ";
                bool closing = m.Groups[1].Value == "/";
                // A closing anchor counts only after an opening one with an href. An anchor around
                // no text adds no link.
                if (name == " a " && closing && href != null)
                {
                    if (text.Length > linkStart)
                        _text.Links.Add(linkStart, text.Length - linkStart, href);
                    href = null;
                }
                else if (name == " a " && !closing)
                {
                    Match h = _href.Match(m.Groups[3].Value);
                    href = h.Success ? h.Groups[1].Value + h.Groups[2].Value + h.Groups[3].Value : null;
                    // The link covers what is appended until the closing tag. After "Intro ", <a
                    // href='x.htm'>Plan</a> gives a link at 6, 4 long, with data "x.htm".
                    linkStart = text.Length;
                }
                else if (BlockTags.IndexOf(name) >= 0)
                    breakLine(text, 2);
                else if (LineTags.IndexOf(name) >= 0 && !closing)
                    breakLine(text, 1);
                // Block tags, opening or closing, give a blank line, and line tags give one break
                // on opening. A list item's bullet follows its break.
                if (name == " li " && !closing)
                    text.Append("\u2022 ");
            }
            appendText(text, html.Substring(pos));
            _text.Text = text.ToString().TrimEnd();
        }

        private static void appendText(StringBuilder text, string html)
        {
            string chunk = WebUtility.HtmlDecode(_space.Replace(html, " "));
            // Leading space is dropped at the start, after a line break or after a space, so lines
            // start flush and collapsed spaces do not double up.
            if (text.Length == 0 || text[text.Length - 1] == '\n' || text[text.Length - 1] == ' ')
                chunk = chunk.TrimStart();
            text.Append(chunk);
        }

        private static void breakLine(StringBuilder text, int count)
        {
            // Counts the breaks already at the end and adds only the missing ones, so text ending
            // in one break with count 2 gets one more. Empty text gets none, so no page starts
            // with blank lines.
            int have = 0;
            while (have < text.Length && text[text.Length - 1 - have] == '\n')
                have++;
            for (; text.Length > 0 && have < count; have++)
                text.Append('\n');
        }

        private void layoutPage()
        {
            // Uses the client width less 40, but at least 60. The text height is measured with the
            // text wrapped at that width.
            int width = Math.Max(60, _page.ClientSize.Width - 40);
            _title.Size = new Size(width, _title.Font.Height + 10);
            _text.Size = new Size(width, TextRenderer.MeasureText(_text.Text, _text.Font, new Size(width, 0), TextFormatFlags.WordBreak).Height + 10);
        }

        private void page_Resize(object sender, EventArgs e)
        {
            layoutPage();
        }

        /// <summary>
        /// A page name (looked up in the page's methodology first) opens that page; a web or mail
        /// address goes to the browser. A right click on a page link offers the tab menu.
        /// </summary>
        private void text_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string href = (string)e.Link.LinkData;
            if (href.StartsWith("http:") || href.StartsWith("https:") || href.StartsWith("mailto:"))
            {
                Browser.Launch(href);
                return;
            }
            // Drops any fragment, so "plan.htm#step2" is looked up as "plan.htm". The lookup tries
            // this page's methodology first, then all pages; if neither finds it, nothing happens.
            string name = href.Split('#')[0];
            DocumentBase target = DocumentController.GetDocumentByMethodology(name, _doc.MethodologyID, true);
            if (target == null)
                target = DocumentController.GetDocument(name, true);
            if (target == null)
                return;
            if (e.Button == MouseButtons.Right)
            {
                _menuTarget = target;
                _linkMenu.Show(Cursor.Position);
            }
            else if (ContentSelected != null)
                ContentSelected(new ContentSelectedEventArgs(target));
        }

        private void openInTab(bool inForeground)
        {
            OpenNewTabEventArgs args = new OpenNewTabEventArgs();
            args.DocumentID = _menuTarget.ID;
            args.OpenInForeground = inForeground;
            if (OpenInNewTabSelected != null)
                OpenInNewTabSelected(args);
        }

        private void miNewTab_Click(object sender, EventArgs e)
        {
            openInTab(true);
        }

        private void miBackgroundTab_Click(object sender, EventArgs e)
        {
            openInTab(false);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveEdit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CancelEdit();
        }
    }
}
