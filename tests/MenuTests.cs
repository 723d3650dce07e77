/*
 * Drives the main menu, button bar and section tabs of the main window by calling their private
 * handlers through TestApp, mostly with a new QMenuEventArgs, and reads the loaded page from the
 * _currentlyLoadedDocument field. Dialogs are answered with Action<Form> callbacks queued by
 * TestApp.Answer before the handler that opens them, and callbacks queued together are used in
 * order. Each callback works the dialog's controls and then presses OK or sets Cancel. Many tests
 * close the form and start again, to show that recent pages, favourites, panel visibility and tabs
 * are kept across starts.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Ixbeto.MPMM;
using Ixbeto.MPMM.Config;
using Ixbeto.MPMM.UI;
using Qios.DevSuite.Components;
using Xheo.Licensing;
using Xunit;

namespace MPMM.Tests
{
    public class MenuTests
    {
        private static void click(MainLayoutEnt form, string handler, object sender = null)
        {
            // Menu handlers take a QMenuEventArgs, so a new empty one is passed whatever the
            // sender.
            TestApp.Call(form, handler, sender, new QMenuEventArgs());
        }

        private static void press(object target, string handler)
        {
            TestApp.Call(target, handler, null, EventArgs.Empty);
        }

        private static QMenuItem item(MainLayoutEnt form, string field)
        {
            // Menu items are fields of the mainMenu control, not of the form, so the lookup goes
            // through it.
            return TestApp.Get<QMenuItem>(TestApp.Get<MPMMMainMenuEx>(form, "mainMenu"), field);
        }

        private static Document loaded(MainLayoutEnt form)
        {
            return TestApp.Get<Document>(form, "_currentlyLoadedDocument");
        }

        private static int id(string pageName)
        {
            return DocumentController.GetDocument(pageName, true).ID;
        }

        private static bool shown(MainLayoutEnt form, string panel)
        {
            return TestApp.Get<Panel>(form, panel).Visible;
        }

        private static ShowSettings options(MainLayoutEnt form)
        {
            // Builds the Options dialog for the page now loaded and hands it the main window's
            // licence, just as the form would.
            ShowSettings settings = new ShowSettings(false, loaded(form));
            settings.License = TestApp.Get<ExtendedLicense>(form, "_license");
            return settings;
        }

        [Fact]
        public void MPMMMenuItemsAndIntroductionOpenTheirPages()
        {
            MainLayoutEnt form = TestApp.Start(true, true);
            ToolStripItemCollection mpmm = item(form, "MPMMMenu").DropDownItems;
            // In a trial start, the first MPMM menu item opens the Free Trial page, and item 3
            // leads to the same page.
            mpmm[0].PerformClick();
            Assert.Equal("Free Trial.htm", loaded(form).Name);
            click(form, "miMPMMMenu_subMenu_Click", mpmm[3]);
            Assert.Equal("Free Trial.htm", loaded(form).Name);
            click(form, "miMPMMMenu_subMenu_Click", mpmm[5]);
            // Item 5 carries its own DocumentID, and choosing it loads exactly that document.
            Assert.Equal(((MPMMMenuItemEx)mpmm[5]).DocumentID, loaded(form).ID);
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            // In a full start the first item is not Available, so the trial page cannot be reached
            // from the menu.
            Assert.False(item(form, "MPMMMenu").DropDownItems[0].Available);
            TestApp.Close(form);
        }

        [Fact]
        public void HelpAndTutorialOpenAndRecentPagesAreNewestFirstUniqueAndTrimmed()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            item(form, "miHelp").PerformClick();
            item(form, "miTutorial").PerformClick();
            Assert.Equal("Tutorial.htm", loaded(form).Name);
            click(form, "miGoToHelp_Click");
            Assert.Equal("Help.htm", loaded(form).Name);
            // The second MPMM menu entry holds the recent pages submenu, and its list is compared
            // newest first: Help, then Tutorial.
            ToolStripItemCollection recent = ((QMenuItem)item(form, "MPMMMenu").DropDownItems[1]).DropDownItems;
            Assert.Equal(id("Help.htm"), ((MPMMMenuItemEx)recent[0]).DocumentID);
            Assert.Equal(id("Tutorial.htm"), ((MPMMMenuItemEx)recent[1]).DocumentID);
            ShowSettings settings = options(form);
            TestApp.Get<TrackBar>(settings, "spinHistory").Value = 1;
            // Closing the dialog with a history of 1 must trim the recent list right away, without
            // a restart.
            press(settings, "btnClose_Click");
            Assert.Single(recent);
            // Opening Tutorial again leaves one entry, so a page already in the list is moved and
            // not added twice.
            click(form, "miTutorial_Click");
            Assert.Single(recent);
            TestApp.Close(form);
            // On close the recent pages are saved as lines that begin with the document ID
            // followed by '|'.
            Assert.StartsWith(id("Tutorial.htm") + "|", Settings.UserRecentPages);
            Assert.Single(Settings.UserRecentPages.Trim().Split('\n'));
        }

        private static void moveSecondUpAndOK(Form dialog)
        {
            TestApp.Get<ListBox>(dialog, "lbFavourites").SelectedIndex = 1;
            press(dialog, "btnMoveUp_Click");
            press(dialog, "btnOK_Click");
        }

        private static void removeFirstAndCancel(Form dialog)
        {
            TestApp.Get<ListBox>(dialog, "lbFavourites").SelectedIndex = 0;
            press(dialog, "btnRemove_Click");
            // Setting DialogResult to Cancel closes the dialog without saving, so the removal is
            // dropped.
            dialog.DialogResult = DialogResult.Cancel;
        }

        [Fact]
        public void FavouritesAreAddedOnceOrganizedAndKeptAcrossRestarts()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            click(form, "miGoToHelp_Click");
            item(form, "miAddToFavourites").PerformClick();
            // Help is added a second time on purpose, and the count below shows that it appears
            // only once.
            click(form, "miAddToFavourites_Click");
            click(form, "miTutorial_Click");
            click(form, "miAddToFavourites_Click");
            // With two favourites, five entries means three fixed entries come before the pages,
            // which is why indexes 3 and 4 are used later.
            Assert.Equal(5, item(form, "FavouritesMenu").DropDownItems.Count);
            // The first callback moves Tutorial up and saves. The second removes an entry and
            // cancels, so the first change alone survives.
            TestApp.Answer(new Action<Form>(moveSecondUpAndOK), new Action<Form>(removeFirstAndCancel));
            click(form, "miOrganizeFavourites_Click");
            click(form, "miOrganizeFavourites_Click");
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            ToolStripItemCollection favourites = item(form, "FavouritesMenu").DropDownItems;
            Assert.Equal(5, favourites.Count);
            Assert.Equal(id("Tutorial.htm"), ((MPMMMenuItemEx)favourites[3]).DocumentID);
            favourites[4].PerformClick();
            Assert.Equal("Help.htm", loaded(form).Name);
            TestApp.Close(form);
        }

        private static void searchTutorial(Form dialog)
        {
            // The upper-case search term checks that the search ignores case.
            TestApp.Get<TextBox>(dialog, "txtSearch").Text = "TUTORIAL";
            press(dialog, "btnSearch_Click");
            ListBox pages = TestApp.Get<ListBox>(dialog, "lbPages");
            pages.SelectedIndex = pages.Items.IndexOf("Tutorial.htm");
            press(dialog, "btnOK_Click");
        }

        private static ArrayList _names;

        private static void chooseLast(Form dialog)
        {
            ListBox pages = TestApp.Get<ListBox>(dialog, "lbPages");
            // The list is kept in a static field because the callback is static and the test reads
            // it once the dialog has closed.
            _names = new ArrayList(pages.Items);
            pages.SelectedIndex = pages.Items.Count - 1;
            press(dialog, "btnOK_Click");
        }

        [Fact]
        public void SearchAndDocumentIndexOpenTheChosenPage()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            click(form, "miGoToHelp_Click");
            TestApp.Answer(new Action<Form>(searchTutorial), new Action<Form>(chooseLast));
            click(form, "miSearch_Click");
            Assert.Equal("Tutorial.htm", loaded(form).Name);
            click(form, "miDocIndex_Click");
            ArrayList sorted = new ArrayList(_names);
            sorted.Sort(StringComparer.CurrentCultureIgnoreCase);
            // The index lists pages sorted by name with case ignored, and the last entry is the
            // page that gets loaded.
            Assert.Equal(sorted, _names);
            Assert.Equal(sorted[sorted.Count - 1], loaded(form).Name);
            TestApp.Close(form);
        }

        [Fact]
        public void SearchMatchesPagesHoldingEveryWord()
        {
            // The non-public constructor is used so that no database is needed, and the fields are
            // filled by hand.
            Document doc = (Document)Activator.CreateInstance(typeof(Document), true);
            doc.Name = "Risk Plan";
            doc.Summary = "Weekly Review";
            doc.Content = "<p>Owner: PMO</p>";
            Type search = typeof(MethodologySearch);
            // A page matches only when every word appears somewhere in its name, summary or
            // content; one missing word or an empty word list gives no match.
            Assert.True((bool)TestApp.Call(search, "matches", doc, new string[] { "risk", "weekly", "pmo" }));
            Assert.False((bool)TestApp.Call(search, "matches", doc, new string[] { "risk", "budget" }));
            Assert.False((bool)TestApp.Call(search, "matches", doc, new string[0]));
        }

        [Fact]
        public void ViewMenuAndBannerCloseButtonHideAndShowThePanels()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            item(form, "MPMMBannerMenuItem").PerformClick();
            Assert.False(shown(form, "topPanel"));
            click(form, "miBanner_Click");
            Assert.True(shown(form, "topPanel"));
            press(form, "pbBannerClose_Click");
            Assert.False(shown(form, "topPanel"));
            item(form, "MPMMPageSummaryMenuItem").PerformClick();
            Assert.False(shown(form, "pnlSummaryHolder"));
            item(form, "MPMMRelatedTopicsMenuItem").PerformClick();
            Assert.False(shown(form, "pnlPageInfoHolder"));
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            // A window made for the hidden holder before the form shows stays blank under Mono.
            Assert.False(TestApp.Get<Panel>(form, "pnlPageInfoHolder").IsHandleCreated);
            // Showing Related Topics must make the related documents holder visible.
            click(form, "miRelatedTopics_Click");
            Assert.True(shown(form, "pnlRelDocsHolder"));
            TestApp.Close(form);
            // The banner hidden by its close button is saved on close, so Settings still reports
            // it as hidden.
            Assert.False(Settings.IsBannerVisible);
        }

        [Fact]
        public void PageItemsAndButtonsFollowThePageAndMethodology()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            MPMMMainMenuEx menu = TestApp.Get<MPMMMainMenuEx>(form, "mainMenu");
            MPMMButtonBar bar = TestApp.Get<MPMMButtonBar>(form, "mainBtnBar");
            Methodology core = MethodologyController.GetMethodology(1, true);
            Methodology mine = MethodologyController.GetMethodology(2, true);
            Document corePage = DocumentController.GetDocument(DocumentController.ListDocuments(1, true)[0].ID);
            Document myPage = DocumentController.GetDocument(DocumentController.ListDocuments(2, true)[0].ID);
            // The copied document ID is set so that Paste depends only on whether the methodology
            // can be edited.
            MenuControllerEx.SetCopiedDocumentID(corePage.ID);
            menu.OnDocumentChanged(core, corePage);
            Assert.True(item(form, "miCopy").Enabled && bar.PrintEnabled && bar.ExportEnabled);
            // Methodology 1 pages can be copied, printed and exported but not edited, pasted into
            // or added to.
            Assert.False(item(form, "miEdit").Enabled || menu.MPMMPasteMenuItem.Enabled || bar.EditEnabled || bar.CreateEnabled);
            menu.OnDocumentChanged(mine, myPage);
            Assert.True(item(form, "miDelete").Enabled && menu.MPMMPasteMenuItem.Enabled && bar.EditEnabled && bar.ImportEnabled);
            // Once the page is read-only, Rename and Create turn off even in methodology 2.
            myPage.UserEditable = false;
            menu.OnDocumentChanged(mine, myPage);
            Assert.False(item(form, "miRename").Enabled || bar.CreateEnabled);
            // With no page, page actions such as favourites, printing and export are off.
            menu.OnDocumentChanged(mine, null);
            Assert.False(item(form, "miAddToFavourites").Enabled || bar.PrintEnabled || bar.ExportEnabled);
            TestApp.Close(form);
        }

        private static void turnRestoreOff(Form dialog)
        {
            TestApp.Get<CheckBox>(dialog, "chkRestoreTabs").Checked = false;
            press(dialog, "btnOK_Click");
        }

        private static IList tabsOf(MainLayoutEnt form)
        {
            // Tabs is read from a non-public member of the tabs control and used as a list.
            return TestApp.Get<IList>(TestApp.Get<SectionTabs>(form, "secTabs"), "Tabs");
        }

        [Fact]
        public void SectionTabsOpenSwitchCloseAndComeBackNextStart()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            SectionTabs tabs = TestApp.Get<SectionTabs>(form, "secTabs");
            int home = loaded(form).ID;
            press(tabs, "btnNew_Click");
            // A new blank tab reports -999 as its current document ID until a page is loaded into
            // it.
            Assert.Equal(-999, SectionTabsController.GetCurrentDocumentID());
            click(form, "miGoToHelp_Click");
            Assert.Equal(id("Help.htm"), SectionTabsController.GetCurrentDocumentID());
            OpenNewTabEventArgs e = new OpenNewTabEventArgs();
            e.DocumentID = id("Tutorial.htm");
            // OpenInForeground is false by default, so the new tab opens in the background and
            // Help stays loaded.
            TestApp.Call(form, "cvMain_OpenInNewTabSelected", e);
            Assert.Equal(3, tabsOf(form).Count);
            Assert.Equal("Help.htm", loaded(form).Name);
            TestApp.Call(tabs, "tab_Click", tabsOf(form)[0], EventArgs.Empty);
            Assert.Equal(home, loaded(form).ID);
            // Closing the home tab moves to the Help tab.
            press(tabs, "btnClose_Click");
            Assert.Equal("Help.htm", loaded(form).Name);
            e.OpenInForeground = true;
            TestApp.Call(form, "cvMain_OpenInNewTabSelected", e);
            Assert.Equal("Tutorial.htm", loaded(form).Name);
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            // Three tabs, with Tutorial in front, come back after the restart.
            Assert.Equal(3, tabsOf(form).Count);
            Assert.Equal("Tutorial.htm", loaded(form).Name);
            TestApp.Answer(new Action<Form>(turnRestoreOff));
            // The callback clears Restore Tabs and presses OK, so the next start opens a single
            // tab on the home page.
            press(options(form), "btnTabOptions_Click");
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            Assert.Single(tabsOf(form));
            Assert.Equal(Settings.HomeDocumentID, loaded(form).ID);
            TestApp.Close(form);
        }
    }
}
