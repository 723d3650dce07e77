using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// The page tabs above the content: a row of tab buttons, a "+" button for a new blank tab
    /// and an "x" on the current tab that closes it. Clicking a tab raises TabSelected with its
    /// page (-999 for a blank tab).
    /// </summary>
    public class SectionTabs : Panel
    {
        public event TabSelectedEventHandler TabSelected;
        public ProductEdition Edition;
        public ContentType SelectedContentType;
        internal const string NewTabName = "New Tab";
        internal List<SectionTab> Tabs = new List<SectionTab>();
        internal SectionTab Current;
        private int _nextTabID = 1;
        private Button btnNew;
        private Button btnClose;

        internal class SectionTab : Button
        {
            public int TabID;
            public int DocumentID;
        }

        public SectionTabs()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.btnNew = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.btnNew.FlatStyle = FlatStyle.Flat;
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new Size(22, 22);
            this.btnNew.Text = "+";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            this.btnClose.BackColor = Color.White;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.Font = new Font("Arial", 7F);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(16, 16);
            this.btnClose.Text = "x";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnClose);
            this.ResumeLayout(false);
        }

        internal void AddTab(string name, int documentID, bool inForeground)
        {
            SectionTab tab = new SectionTab();
            tab.TabID = _nextTabID++;
            tab.DocumentID = documentID;
            tab.Text = name;
            tab.AutoEllipsis = true;
            tab.FlatStyle = FlatStyle.Flat;
            tab.TextAlign = ContentAlignment.MiddleLeft;
            tab.Click += new System.EventHandler(this.tab_Click);
            Tabs.Add(tab);
            this.Controls.Add(tab);
            if (inForeground)
                SelectTab(tab);
            else
                ReloadTabs();
        }

        /// <summary>
        /// Makes the tab current, then asks for its page, which the main window loads into it.
        /// </summary>
        internal void SelectTab(SectionTab tab)
        {
            Current = tab;
            ReloadTabs();
            if (TabSelected != null)
                TabSelected(new TabSelectedEventArgs(tab.DocumentID, tab.TabID));
        }

        internal void UpdateCurrentTab(string name, int documentID)
        {
            if (Current == null)
                return;
            Current.Text = name;
            Current.DocumentID = documentID;
        }

        public void SetCurrentTab(int tabID)
        {
            foreach (SectionTab tab in Tabs)
            {
                if (tab.TabID == tabID)
                    Current = tab;
            }
            ReloadTabs();
        }

        /// <summary>
        /// Stretches the strip to its parent's width and shares it among the tabs, each 40 to 160
        /// pixels wide, leaving room for the "+" button.
        /// </summary>
        public void ReloadTabs()
        {
            if (Parent != null)
                this.Width = Parent.ClientSize.Width - this.Left;
            int tabWidth = 160;
            if (Tabs.Count > 0)
                tabWidth = Math.Max(40, Math.Min(160, (this.Width - btnNew.Width - 4) / Tabs.Count));
            int x = 0;
            foreach (SectionTab tab in Tabs)
            {
                tab.SetBounds(x, 2, tabWidth, this.Height - 2);
                tab.Padding = new Padding(0, 0, tab == Current ? 16 : 0, 0);
                tab.BackColor = tab == Current ? Color.White : Color.FromArgb(215, 225, 240);
                x += tabWidth;
            }
            btnNew.Location = new Point(x + 2, 3);
            btnClose.Visible = Current != null;
            if (Current != null)
            {
                btnClose.Location = new Point(Current.Right - 19, 7);
                btnClose.BringToFront();
            }
        }

        private void tab_Click(object sender, EventArgs e)
        {
            if (sender != Current)
                SelectTab((SectionTab)sender);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            AddTab(NewTabName, -999, true);
        }

        /// <summary>
        /// Closes the current tab and selects the one that takes its place; closing the last tab
        /// leaves a new blank one.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            int index = Tabs.IndexOf(Current);
            Tabs.Remove(Current);
            Current.Dispose();
            Current = null;
            if (Tabs.Count == 0)
                AddTab(NewTabName, -999, true);
            else
                SelectTab(Tabs[Math.Min(index, Tabs.Count - 1)]);
        }
    }

    /// <summary>
    /// Opens, follows, saves and restores the main window's section tabs. The saved tabs are
    /// lines of "documentID|name" after a first line holding the current tab's index.
    /// </summary>
    public class SectionTabsController
    {
        private static SectionTabs _tabs;

        /// <summary>
        /// Restores the saved tabs when the tab option says so (else opens the home page in one
        /// tab) and loads the current one. Pages deleted since are opened as blank tabs.
        /// </summary>
        public static void Init(SectionTabs tabs)
        {
            _tabs = tabs;
            List<string[]> saved = MenuControllerEx.ParseEntries(Settings.RestoreTabs ? Settings.SavedTabs : "");
            if (saved.Count < 2)
            {
                _tabs.AddTab(SectionTabs.NewTabName, pageOrBlank(Settings.HomeDocumentID), true);
                return;
            }
            for (int i = 1; i < saved.Count; i++)
            {
                int documentID = pageOrBlank(int.Parse(saved[i][0]));
                _tabs.AddTab(documentID == -999 ? SectionTabs.NewTabName : saved[i][1], documentID, false);
            }
            _tabs.SelectTab(_tabs.Tabs[int.Parse(saved[0][0])]);
        }

        private static int pageOrBlank(int documentID)
        {
            if (DocumentController.DocumentExists(documentID, true))
                return documentID;
            return -999;
        }

        public static void UpdateCurrentTab(string name, int documentID)
        {
            if (_tabs != null)
                _tabs.UpdateCurrentTab(name, documentID);
        }

        public static void AddTab(string name, int documentID, bool inForeground)
        {
            _tabs.AddTab(name, documentID, inForeground);
        }

        public static int GetCurrentDocumentID()
        {
            if (_tabs == null || _tabs.Current == null)
                return -1;
            return _tabs.Current.DocumentID;
        }

        public static void DoCloseDownTasks()
        {
            List<string[]> entries = new List<string[]>();
            entries.Add(new string[] { _tabs.Tabs.IndexOf(_tabs.Current).ToString() });
            foreach (SectionTabs.SectionTab tab in _tabs.Tabs)
                entries.Add(new string[] { tab.DocumentID.ToString(), tab.Text });
            Settings.SavedTabs = MenuControllerEx.FormatEntries(entries);
        }
    }
}
