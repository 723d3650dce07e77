/*
 * Keeps all menu state in static fields, so Init must run once with the main menu before any other
 * call. Init adds the three fixed MPMM items, reads the recent pages from Settings, builds the
 * favourites and loads the default methodology's pages. Recent pages live in memory and are
 * written back to Settings only by DoCloseDownTasks, while each new favourite is saved to Settings
 * at once. Every page item built here is an MPMMMenuItemEx that carries its page id and is wired
 * to the one page handler given to Init.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;
using Qios.DevSuite.Components;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Fills the MPMM menu (Introduction, Recent Pages, the methodology's top pages) and the
    /// favourites items, and holds the copied page. Recent pages and favourites are kept in
    /// Settings as lines of "documentID|methodologyID|name|methodologyName" (recent pages newest
    /// first).
    /// </summary>
    public class MenuControllerEx
    {
        /// <summary>
        /// Introduction, Recent Pages and the separator added by Init; LoadPageItems clears only
        /// the items after these.
        /// </summary>
        private const int FixedMPMMItems = 3;
        /// <summary>
        /// Add to Favourites, Organize Favourites and the separator added by the main menu's
        /// constructor.
        /// </summary>
        private const int FixedFavouritesItems = 3;
        private static MPMMMainMenuEx _menu;
        private static QMenuEventHandler _pageHandler;
        private static MPMMMenuItemEx _miIntroduction;
        private static QMenuItem _miRecentPages;
        /// <summary>
        /// Each entry is [documentID, methodologyID, name, methodologyName] as split by
        /// ParseEntries, newest first.
        /// </summary>
        private static List<string[]> _recentPages = new List<string[]>();
        /// <summary>
        /// -1 makes the next LoadPageItems call rebuild for any methodology.
        /// </summary>
        private static int _pagesMethodologyID = -1;
        /// <summary>
        /// -1 means no page has been copied.
        /// </summary>
        private static int _copiedDocumentID = -1;

        public static void Init(Form owner, QMenuEventHandler pageHandler, MPMMMainMenuEx menu)
        {
            _menu = menu;
            _pageHandler = pageHandler;
            _pagesMethodologyID = -1;
            _copiedDocumentID = -1;
            // The trial page is looked up in MyMPMM first and then in the system methodology.
            DocumentBase intro = DocumentController.GetDocumentByMethodology("Free Trial.htm", Settings.MyMPMM_MethodologyID, true);
            if (intro == null)
                intro = DocumentController.GetDocumentByMethodology("Free Trial.htm", Settings.SystemMethodologyID, true);
            // The item is added even when no page is found, hidden and with id -1, so the MPMM
            // menu still starts with three fixed items.
            _miIntroduction = addPageItem(_menu.MPMMMenu, "&Introduction", intro == null ? -1 : intro.ID);
            _miIntroduction.Visible = intro != null;
            _miRecentPages = new QMenuItem("&Recent Pages");
            _menu.MPMMMenu.DropDownItems.Add(_miRecentPages);
            _menu.MPMMMenu.DropDownItems.Add(new ToolStripSeparator());
            // Entries beyond HistoryPageCount are dropped by the trim that follows.
            _recentPages = ParseEntries(Settings.UserRecentPages);
            TrimRecentPagesMenu();
            SetUpFavouritesMenu();
            LoadPageItems(MethodologyController.GetMethodology(Settings.DefaultMethodologyID, true));
        }

        /// <summary>
        /// Lists the methodology's long name (a header), its root page and the pages below the root,
        /// unless the menu shows that methodology already.
        /// </summary>
        internal static void LoadPageItems(Methodology methodology)
        {
            // Skipping a repeat keeps the menu from being rebuilt for every page of the same
            // methodology.
            if (methodology.ID == _pagesMethodologyID)
                return;
            _pagesMethodologyID = methodology.ID;
            clearFrom(_menu.MPMMMenu, FixedMPMMItems);
            MPMMMenuItemEx header = addPageItem(_menu.MPMMMenu, methodology.LongName, -1);
            header.Font = new Font(header.Font, FontStyle.Bold);
            DocumentBaseCollection docs = DocumentController.ListDocuments(methodology.ID, true);
            // A methodology with no pages shows only its header.
            if (docs.Count == 0)
                return;
            // docs[0] is treated as the root and only its direct children follow it. For example,
            // a root with three children gives the header plus four items.
            addPageItem(_menu.MPMMMenu, docs[0].Name, docs[0].ID);
            foreach (DocumentBase doc in DocumentController.ListChildren(docs[0].ID, true))
                addPageItem(_menu.MPMMMenu, doc.Name, doc.ID);
        }

        public static void CreateRecentPagesMenuItem(int documentID, int methodologyID, string name, string methodologyName)
        {
            // A page that is already listed moves to the top instead of appearing twice. For
            // example, the list A,B,C becomes C,A,B after C is visited.
            int index = indexOf(_recentPages, documentID);
            if (index >= 0)
                _recentPages.RemoveAt(index);
            _recentPages.Insert(0, new string[] { documentID.ToString(), methodologyID.ToString(), name, methodologyName });
            TrimRecentPagesMenu();
        }

        public static void CreateFavouritesMenuItem(int documentID, int methodologyID, string name, string methodologyName)
        {
            // Favourites are read fresh from Settings each time; a page that is already a
            // favourite is ignored, and a new one goes at the end.
            List<string[]> favourites = ParseEntries(Settings.UserFavourites);
            if (indexOf(favourites, documentID) >= 0)
                return;
            favourites.Add(new string[] { documentID.ToString(), methodologyID.ToString(), name, methodologyName });
            Settings.UserFavourites = FormatEntries(favourites);
            SetUpFavouritesMenu();
        }

        public static void SetUpFavouritesMenu()
        {
            fillEntries(_menu.FavouritesMenu, FixedFavouritesItems, ParseEntries(Settings.UserFavourites));
        }

        /// <summary>
        /// Keeps the newest HistoryPageCount recent pages, in the list and in the menu.
        /// </summary>
        public static void TrimRecentPagesMenu()
        {
            // Entries are dropped from the end, where the oldest are, so a limit of 0 empties the
            // list.
            while (_recentPages.Count > Settings.HistoryPageCount)
                _recentPages.RemoveAt(_recentPages.Count - 1);
            // Recent Pages has no fixed items, so its whole drop-down is rebuilt.
            fillEntries(_miRecentPages, 0, _recentPages);
        }

        public static void HideIntroductionMenuItem()
        {
            _miIntroduction.Visible = false;
        }

        public static void SetCopiedDocumentID(int id)
        {
            _copiedDocumentID = id;
        }

        public static bool HasCopiedDocument()
        {
            return _copiedDocumentID != -1;
        }

        public static int GetCopiedDocumentID()
        {
            return _copiedDocumentID;
        }

        /// <summary>
        /// Saves the recent pages; favourites are saved as they change.
        /// </summary>
        public static void DoCloseDownTasks()
        {
            Settings.UserRecentPages = FormatEntries(_recentPages);
        }

        internal static List<string[]> ParseEntries(string text)
        {
            List<string[]> entries = new List<string[]>();
            // Blank lines are skipped. Each split stops at four parts, so any further '|' stays in
            // the last field.
            foreach (string line in text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                entries.Add(line.Split(new char[] { '|' }, 4));
            return entries;
        }

        internal static string FormatEntries(List<string[]> entries)
        {
            StringBuilder text = new StringBuilder();
            foreach (string[] entry in entries)
                text.Append(string.Join("|", entry)).Append('\n');
            return text.ToString();
        }

        /// <summary>
        /// How a recent page or favourite is shown, e.g. "Help.htm (MPMM)".
        /// </summary>
        internal static string EntryText(string[] entry)
        {
            // Expects at least four fields, as written by the Create methods.
            return entry[2] + " (" + entry[3] + ")";
        }

        private static int indexOf(List<string[]> entries, int documentID)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                // The id is compared as text, which matches the ToString form in which it was
                // stored.
                if (entries[i][0] == documentID.ToString())
                    return i;
            }
            return -1;
        }

        private static void clearFrom(QMenuItem menu, int firstIndex)
        {
            // Removes the item at firstIndex until only firstIndex items remain; a menu that is
            // already that short is left as it is.
            while (menu.DropDownItems.Count > firstIndex)
                menu.DropDownItems.RemoveAt(firstIndex);
        }

        private static void fillEntries(QMenuItem menu, int firstIndex, List<string[]> entries)
        {
            clearFrom(menu, firstIndex);
            foreach (string[] entry in entries)
                addPageItem(menu, EntryText(entry), int.Parse(entry[0]));
        }

        private static MPMMMenuItemEx addPageItem(QMenuItem menu, string text, int documentID)
        {
            MPMMMenuItemEx item = new MPMMMenuItemEx();
            item.Text = text;
            item.DocumentID = documentID;
            // All page items share one handler, which tells them apart through the sender's
            // DocumentID.
            item.Activated += _pageHandler;
            menu.DropDownItems.Add(item);
            return item;
        }
    }
}
