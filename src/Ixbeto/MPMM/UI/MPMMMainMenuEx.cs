/*
 * Builds the application's main menu bar and turns each item's activation into one of its public
 * mi*Click events, so the owning window subscribes to events rather than to menu items. The
 * constructor creates the menus through addMenu and addItem, which wires every leaf item to
 * item_Activated. It then calls OnDocumentChanged with no page, so the page actions start
 * disabled. Callers pass the current methodology and page to OnDocumentChanged, which sets the
 * menu items and the shared button bar from the same two conditions and hands the methodology to
 * MenuControllerEx, which fills the MPMM and favourites items. IsDatabaseLocationOK checks a
 * folder by writing and deleting a temporary file, and warns the user when the check fails.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;
using Qios.DevSuite.Components;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// A menu item that opens a page; DocumentID is -1 for headers, which open nothing.
    /// </summary>
    public class MPMMMenuItemEx : QMenuItem
    {
        /// <summary>
        /// MenuControllerEx sets this from the page id, or to -1 for the methodology header and for
        /// an Introduction item that has no page.
        /// </summary>
        public int DocumentID = -1;
    }

    /// <summary>
    /// The main menu bar. Each item raises its mi*Click event; the MPMM menu and the favourites
    /// items are filled by MenuControllerEx.
    /// </summary>
    public class MPMMMainMenuEx : QMainMenu
    {
        /// <summary>
        /// There is one event per item, and item_Activated raises only the event that belongs to
        /// the activated item. Banner, Page Summary, Related Topics and Paste are matched through
        /// the public fields below rather than through private mi fields.
        /// </summary>
        public event QMenuEventHandler miNewClick, miOpenClick, miSaveClick, miSaveAsClick, miPrintClick, miPageSetupClick, miExitClick, miEditClick, miCopyClick, miPasteClick, miRenameClick, miDuplicateClick, miDeleteClick, miSearchClick, miBannerClick, miPageSummaryClick, miRelatedTopicsClick, miAddToFavouritesClick, miOrganizeFavouritesClick, miImportClick, miExportClick, miDocIndexClick, miOptionsClick, miGoToHelpClick, miTutorialClick, miAboutClick;
        /// <summary>
        /// The three View items get their check marks from Settings each time the View menu opens.
        /// </summary>
        public QMenuItem MPMMBannerMenuItem;
        public QMenuItem MPMMPageSummaryMenuItem;
        public QMenuItem MPMMRelatedTopicsMenuItem;
        /// <summary>
        /// Enabled only when the page can be changed and MenuControllerEx holds a copied page.
        /// </summary>
        public QMenuItem MPMMPasteMenuItem;
        public bool IsTrial;
        /// <summary>
        /// MenuControllerEx adds and clears the items below a fixed number of leading entries in
        /// these two menus: three here in MPMMMenu, and three in FavouritesMenu.
        /// </summary>
        internal QMenuItem MPMMMenu;
        internal QMenuItem FavouritesMenu;

        /// <summary>
        /// Its enabled flags are set in OnDocumentChanged together with the matching menu items.
        /// </summary>
        private MPMMButtonBar _buttonBar;
        /// <summary>
        /// item_Activated compares these private items by reference to pick the event to raise.
        /// </summary>
        private QMenuItem miNew, miOpen, miSave, miSaveAs, miImport, miExport, miPrint, miPageSetup, miExit;
        private QMenuItem miView, miEdit, miCopy, miRename, miDuplicate, miDelete, miSearch, miDocIndex;
        private QMenuItem miAddToFavourites, miOrganizeFavourites, miOptions, miHelp, miTutorial, miAbout;

        /// <summary>
        /// Menus appear on the bar in the order they are created: File, Edit, View, Favourites,
        /// Tools, MPMM, Help.
        /// </summary>
        public MPMMMainMenuEx(Form owner, MPMMButtonBar buttonBar, ProductEdition edition)
        {
            _buttonBar = buttonBar;
            QMenuItem file = addMenu("&File");
            miNew = addItem(file, "&New Page");
            miOpen = addItem(file, "&Open");
            miSave = addItem(file, "&Save");
            miSaveAs = addItem(file, "Save &As...");
            miImport = addItem(file, "&Import Page...");
            miExport = addItem(file, "&Export Page...");
            miPrint = addItem(file, "&Print...");
            miPageSetup = addItem(file, "Page Set&up...");
            miExit = addItem(file, "E&xit");
            QMenuItem edit = addMenu("&Edit");
            miEdit = addItem(edit, "&Edit Page");
            miCopy = addItem(edit, "&Copy");
            MPMMPasteMenuItem = addItem(edit, "&Paste");
            miRename = addItem(edit, "&Rename");
            miDuplicate = addItem(edit, "D&uplicate");
            miDelete = addItem(edit, "&Delete");
            miSearch = addItem(edit, "&Search...");
            // View is kept in a field because it needs its own DropDownOpening handler.
            miView = addMenu("&View");
            MPMMBannerMenuItem = addItem(miView, "&Banner");
            MPMMPageSummaryMenuItem = addItem(miView, "Page &Summary");
            MPMMRelatedTopicsMenuItem = addItem(miView, "&Related Topics");
            miDocIndex = addItem(miView, "Document &Index...");
            // Check marks are refreshed on every opening, and the check margin set next makes room
            // for them.
            miView.DropDownOpening += new EventHandler(this.miView_DropDownOpening);
            ((ToolStripDropDownMenu)miView.DropDown).ShowCheckMargin = true;
            FavouritesMenu = addMenu("F&avourites");
            miAddToFavourites = addItem(FavouritesMenu, "&Add to Favourites");
            miOrganizeFavourites = addItem(FavouritesMenu, "&Organize Favourites...");
            // This separator, together with the two items above it, forms the three fixed items
            // that MenuControllerEx keeps when it refills the favourites.
            FavouritesMenu.DropDownItems.Add(new ToolStripSeparator());
            QMenuItem tools = addMenu("&Tools");
            miOptions = addItem(tools, "&Options...");
            // Left empty here; MenuControllerEx.Init adds the Introduction and Recent Pages items,
            // a separator and the page items.
            MPMMMenu = addMenu("&MPMM");
            QMenuItem help = addMenu("&Help");
            miHelp = addItem(help, "&Help");
            miTutorial = addItem(help, "&Tutorial");
            miAbout = addItem(help, "&About MPMM...");
            // With no page and no methodology, every page item starts disabled and no page items
            // are loaded. This call needs all the items and _buttonBar assigned above.
            OnDocumentChanged(null, null);
        }

        /// <summary>
        /// Top-level menus get no Activated handler, so choosing one only opens its drop-down.
        /// </summary>
        private QMenuItem addMenu(string text)
        {
            QMenuItem menu = new QMenuItem(text);
            this.Items.Add(menu);
            return menu;
        }

        /// <summary>
        /// Every leaf item is created here, so every one of them is routed to item_Activated.
        /// </summary>
        private QMenuItem addItem(QMenuItem menu, string text)
        {
            QMenuItem item = new QMenuItem(text);
            item.Activated += new QMenuEventHandler(this.item_Activated);
            menu.DropDownItems.Add(item);
            return item;
        }

        /// <summary>
        /// Raises the mi*Click event that belongs to the activated item.
        /// </summary>
        private void item_Activated(object sender, QMenuEventArgs e)
        {
            // The event is copied into a local before it is tested, so a subscriber removed in
            // between cannot cause a null call.
            QMenuEventHandler handler = null;
            if (sender == miNew)
                handler = miNewClick;
            else if (sender == miOpen)
                handler = miOpenClick;
            else if (sender == miSave)
                handler = miSaveClick;
            else if (sender == miSaveAs)
                handler = miSaveAsClick;
            else if (sender == miImport)
                handler = miImportClick;
            else if (sender == miExport)
                handler = miExportClick;
            else if (sender == miPrint)
                handler = miPrintClick;
            else if (sender == miPageSetup)
                handler = miPageSetupClick;
            else if (sender == miExit)
                handler = miExitClick;
            else if (sender == miEdit)
                handler = miEditClick;
            else if (sender == miCopy)
                handler = miCopyClick;
            else if (sender == MPMMPasteMenuItem)
                handler = miPasteClick;
            else if (sender == miRename)
                handler = miRenameClick;
            else if (sender == miDuplicate)
                handler = miDuplicateClick;
            else if (sender == miDelete)
                handler = miDeleteClick;
            else if (sender == miSearch)
                handler = miSearchClick;
            else if (sender == MPMMBannerMenuItem)
                handler = miBannerClick;
            else if (sender == MPMMPageSummaryMenuItem)
                handler = miPageSummaryClick;
            else if (sender == MPMMRelatedTopicsMenuItem)
                handler = miRelatedTopicsClick;
            else if (sender == miDocIndex)
                handler = miDocIndexClick;
            else if (sender == miAddToFavourites)
                handler = miAddToFavouritesClick;
            else if (sender == miOrganizeFavourites)
                handler = miOrganizeFavouritesClick;
            else if (sender == miOptions)
                handler = miOptionsClick;
            else if (sender == miHelp)
                handler = miGoToHelpClick;
            else if (sender == miTutorial)
                handler = miTutorialClick;
            else if (sender == miAbout)
                handler = miAboutClick;
            // An item missing from the chain, or an event that has no subscribers, does nothing.
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// The panels can also be closed by their own buttons and in Options, so the check marks
        /// are read from the settings each time the menu opens.
        /// </summary>
        private void miView_DropDownOpening(object sender, EventArgs e)
        {
            MPMMBannerMenuItem.Checked = Settings.IsBannerVisible;
            MPMMPageSummaryMenuItem.Checked = Settings.IsPageSummaryVisible;
            MPMMRelatedTopicsMenuItem.Checked = Settings.IsRelatedDocsVisible;
        }

        /// <summary>
        /// Page items need a page; items that change pages also need a page the user may edit in a
        /// methodology that is not core. The button bar follows the same rules, the MPMM menu shows
        /// the methodology's pages and the current section tab takes the page.
        /// </summary>
        public void OnDocumentChanged(Methodology methodology, Document doc)
        {
            bool hasPage = doc != null;
            // Example: a user-editable page in a core methodology gives hasPage true and canChange
            // false. Save As, Export, Print, Copy, Duplicate and Add to Favourites stay enabled,
            // while New, Open, Save, Edit, Rename, Delete, Import and Paste are disabled.
            bool canChange = hasPage && methodology != null && !methodology.IsCore && doc.UserEditable;
            miOpen.Enabled = canChange;
            miSave.Enabled = canChange;
            miSaveAs.Enabled = hasPage;
            miExport.Enabled = hasPage;
            miPrint.Enabled = hasPage;
            miCopy.Enabled = hasPage;
            miDuplicate.Enabled = hasPage;
            miAddToFavourites.Enabled = hasPage;
            miNew.Enabled = canChange;
            miEdit.Enabled = canChange;
            miRename.Enabled = canChange;
            miDelete.Enabled = canChange;
            miImport.Enabled = canChange;
            // Because of the short-circuit, the copied page is checked only when canChange is
            // true.
            MPMMPasteMenuItem.Enabled = canChange && MenuControllerEx.HasCopiedDocument();
            _buttonBar.CreateEnabled = canChange;
            _buttonBar.EditEnabled = canChange;
            _buttonBar.ImportEnabled = canChange;
            _buttonBar.ExportEnabled = hasPage;
            _buttonBar.PrintEnabled = hasPage;
            // LoadPageItems returns early for the methodology it already shows, so moving between
            // pages of one methodology does not rebuild the MPMM menu.
            if (methodology != null)
                MenuControllerEx.LoadPageItems(methodology);
            // The current tab is updated only when there is a page, because doc.Name and doc.ID
            // need a non-null doc.
            if (hasPage)
                SectionTabsController.UpdateCurrentTab(doc.Name, doc.ID);
        }

        /// <summary>
        /// Disabling the top MPMM menu makes its whole drop-down unreachable until EnableMPMMMenu
        /// runs.
        /// </summary>
        public void DisableMPMMMenu()
        {
            MPMMMenu.Enabled = false;
        }

        public void EnableMPMMMenu()
        {
            MPMMMenu.Enabled = true;
        }

        /// <summary>
        /// Checks the folder without requiring an existing MPMMUser.dat.
        /// </summary>
        public static bool IsDatabaseLocationOK(string path)
        {
            return IsDatabaseLocationOK(path, false);
        }

        /// <summary>
        /// The folder must exist and take a new file; with mustHoldDatabase it must also hold
        /// MPMMUser.dat. Otherwise the user is told why and false is returned.
        /// </summary>
        public static bool IsDatabaseLocationOK(string path, bool mustHoldDatabase)
        {
            // The checks run in order and only the first failure is reported. A null path is
            // reported as a missing folder, and its name appears empty in the message.
            string problem = null;
            if (path == null || !Directory.Exists(path))
                problem = "The folder \"" + path + "\" does not exist.";
            else if (!canWrite(path))
                problem = "MPMM cannot write to the folder \"" + path + "\".";
            else if (mustHoldDatabase && !File.Exists(Path.Combine(path, "MPMMUser.dat")))
                problem = "The folder \"" + path + "\" does not hold an MPMM database (MPMMUser.dat).";
            if (problem == null)
                return true;
            // Modal, so the method returns only after the user dismisses the warning.
            MessageBox.Show(problem, "MPMM Database Location", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        private static bool canWrite(string path)
        {
            // A fresh GUID in the name keeps the test from overwriting a file that is already
            // there.
            string testFile = Path.Combine(path, "MPMM-" + Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                // Creating the file shows that the folder accepts new files, and deleting it at
                // once leaves the folder as it was.
                File.WriteAllText(testFile, "");
                File.Delete(testFile);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
