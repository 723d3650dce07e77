using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
        private static MPMMMainMenuEx menu(MainLayoutEnt form)
        {
            return TestApp.Get<MPMMMainMenuEx>(form, "mainMenu");
        }

        private static QMenuItem item(MainLayoutEnt form, string field)
        {
            return TestApp.Get<QMenuItem>(menu(form), field);
        }

        private static Document loaded(MainLayoutEnt form)
        {
            return TestApp.Get<Document>(form, "_currentlyLoadedDocument");
        }

        private static int id(string pageName)
        {
            return DocumentController.GetDocument(pageName, true).ID;
        }

        /// <summary>A control's own Visible flag (Mono's Visible is false on a form never shown).</summary>
        private static bool shown(MainLayoutEnt form, string panel)
        {
            return TestApp.Get<bool>(TestApp.Get<Panel>(form, panel), "is_visible");
        }

        private static ShowSettings options(MainLayoutEnt form)
        {
            ShowSettings settings = new ShowSettings(false, loaded(form));
            settings.License = TestApp.Get<ExtendedLicense>(form, "_license");
            return settings;
        }

        [Fact]
        public void MPMMMenuItemsOpenTheirPagesAndIntroductionOpensTheTrialPage()
        {
            MainLayoutEnt form = TestApp.Start(true, true);
            QMenuItem mpmm = item(form, "MPMMMenu");
            MPMMMenuItemEx intro = (MPMMMenuItemEx)mpmm.DropDownItems[0];
            Assert.True(intro.Available);
            intro.PerformClick();
            Assert.Equal("Free Trial.htm", loaded(form).Name);
            MPMMMenuItemEx header = (MPMMMenuItemEx)mpmm.DropDownItems[3];
            TestApp.Call(form, "miMPMMMenu_subMenu_Click", header, new QMenuEventArgs());
            Assert.Equal(-1, header.DocumentID);
            MPMMMenuItemEx page = (MPMMMenuItemEx)mpmm.DropDownItems[5];
            page.PerformClick();
            Assert.Equal(page.DocumentID, loaded(form).ID);
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            Assert.False(((MPMMMenuItemEx)item(form, "MPMMMenu").DropDownItems[0]).Available);
            TestApp.Close(form);
        }

        [Fact]
        public void RecentPagesAreNewestFirstWithoutRepeatsTrimmedWhenOptionsLowerTheCount()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            TestApp.Call(form, "miGoToHelp_Click", null, new QMenuEventArgs());
            TestApp.Call(form, "miTutorial_Click", null, new QMenuEventArgs());
            TestApp.Call(form, "miGoToHelp_Click", null, new QMenuEventArgs());
            ToolStripItemCollection recent = ((QMenuItem)item(form, "MPMMMenu").DropDownItems[1]).DropDownItems;
            Assert.Equal(id("Help.htm"), ((MPMMMenuItemEx)recent[0]).DocumentID);
            Assert.Equal(id("Tutorial.htm"), ((MPMMMenuItemEx)recent[1]).DocumentID);
            int count = recent.Count;
            Settings.HistoryPageCount = 25;
            for (int i = 1; i <= 30; i++)
                MenuControllerEx.CreateRecentPagesMenuItem(1000 + i, 2, "Page " + i, "My MPMM");
            Assert.Equal(25, recent.Count);
            Assert.Equal("Page 30 (My MPMM)", recent[0].Text);
            ShowSettings settings = options(form);
            TestApp.Get<TrackBar>(settings, "spinHistory").Value = 2;
            TestApp.Call(settings, "btnClose_Click", null, EventArgs.Empty);
            Assert.Equal(2, recent.Count);
            TestApp.Close(form);
            Assert.StartsWith("1030|2|Page 30|My MPMM\n1029|", Settings.UserRecentPages);
            Assert.Equal(2, Settings.UserRecentPages.Split('\n').Length - 1);
        }

        private static void moveSecondUpAndOK(Form dialog)
        {
            TestApp.Get<ListBox>(dialog, "lbFavourites").SelectedIndex = 1;
            TestApp.Call(dialog, "btnMoveUp_Click", null, EventArgs.Empty);
            TestApp.Call(dialog, "btnOK_Click", null, EventArgs.Empty);
        }

        private static void removeFirstAndCancel(Form dialog)
        {
            TestApp.Get<ListBox>(dialog, "lbFavourites").SelectedIndex = 0;
            TestApp.Call(dialog, "btnRemove_Click", null, EventArgs.Empty);
            dialog.DialogResult = DialogResult.Cancel;
        }

        [Fact]
        public void FavouritesAreAddedOnceOrganizedAndKeptAcrossRestarts()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            TestApp.Call(form, "miGoToHelp_Click", null, new QMenuEventArgs());
            item(form, "miAddToFavourites").PerformClick();
            TestApp.Call(form, "miAddToFavourites_Click", null, new QMenuEventArgs());
            TestApp.Call(form, "miTutorial_Click", null, new QMenuEventArgs());
            TestApp.Call(form, "miAddToFavourites_Click", null, new QMenuEventArgs());
            ToolStripItemCollection favourites = item(form, "FavouritesMenu").DropDownItems;
            Assert.Equal(5, favourites.Count);
            TestApp.Answer(new Action<Form>(moveSecondUpAndOK));
            TestApp.Call(form, "miOrganizeFavourites_Click", null, new QMenuEventArgs());
            TestApp.Answer(new Action<Form>(removeFirstAndCancel));
            TestApp.Call(form, "miOrganizeFavourites_Click", null, new QMenuEventArgs());
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            favourites = item(form, "FavouritesMenu").DropDownItems;
            Assert.Equal(5, favourites.Count);
            Assert.Equal(id("Tutorial.htm"), ((MPMMMenuItemEx)favourites[3]).DocumentID);
            favourites[4].PerformClick();
            Assert.Equal("Help.htm", loaded(form).Name);
            TestApp.Close(form);
        }

        private static void searchTutorial(Form dialog)
        {
            TestApp.Get<TextBox>(dialog, "txtSearch").Text = "TUTORIAL";
            TestApp.Call(dialog, "btnSearch_Click", null, EventArgs.Empty);
            ListBox pages = TestApp.Get<ListBox>(dialog, "lbPages");
            pages.SelectedIndex = pages.Items.IndexOf("Tutorial.htm");
            TestApp.Call(dialog, "btnOK_Click", null, EventArgs.Empty);
        }

        private static ArrayList _indexNames;

        private static void chooseLastInIndex(Form dialog)
        {
            ListBox pages = TestApp.Get<ListBox>(dialog, "lbPages");
            _indexNames = new ArrayList(pages.Items);
            pages.SelectedIndex = pages.Items.Count - 1;
            TestApp.Call(dialog, "btnOK_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void SearchAndDocumentIndexOpenTheChosenPage()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            TestApp.Call(form, "miTutorial_Click", null, new QMenuEventArgs());
            TestApp.Call(form, "miGoToHelp_Click", null, new QMenuEventArgs());
            TestApp.Answer(new Action<Form>(searchTutorial));
            TestApp.Call(form, "miSearchClick", null, new QMenuEventArgs());
            Assert.Equal("Tutorial.htm", loaded(form).Name);
            TestApp.Answer(new Action<Form>(chooseLastInIndex));
            TestApp.Call(form, "miDocIndex_Click", null, new QMenuEventArgs());
            ArrayList sorted = new ArrayList(_indexNames);
            sorted.Sort(StringComparer.CurrentCultureIgnoreCase);
            Assert.Equal(sorted, _indexNames);
            Assert.Equal(_indexNames[_indexNames.Count - 1], loaded(form).Name);
            TestApp.Close(form);
        }

        [Fact]
        public void SearchMatchesPagesHoldingEveryWordInNameSummaryOrContent()
        {
            Document doc = (Document)Activator.CreateInstance(typeof(Document), true);
            doc.Name = "Risk Plan";
            doc.Summary = "Weekly Review";
            doc.Content = "<p>Owner: PMO</p>";
            Assert.True((bool)TestApp.Call(typeof(MethodologySearch), "matches", doc, new string[] { "risk", "weekly", "pmo" }));
            Assert.False((bool)TestApp.Call(typeof(MethodologySearch), "matches", doc, new string[] { "risk", "budget" }));
            Assert.False((bool)TestApp.Call(typeof(MethodologySearch), "matches", doc, new string[0]));
        }

        [Fact]
        public void DatabaseLocationMustExistTakeFilesAndHoldTheDatabaseWhenAsked()
        {
            string dir = TestApp.NewDataFolder();
            Assert.True(MPMMMainMenuEx.IsDatabaseLocationOK(dir));
            List<string> seen = TestApp.Answer(DialogResult.OK, DialogResult.OK);
            Assert.False(MPMMMainMenuEx.IsDatabaseLocationOK(Path.Combine(dir, "missing")));
            Assert.False(MPMMMainMenuEx.IsDatabaseLocationOK(dir, true));
            Assert.Equal(2, seen.Count);
            File.WriteAllText(Path.Combine(dir, "MPMMUser.dat"), "");
            Assert.True(MPMMMainMenuEx.IsDatabaseLocationOK(dir, true));
            Assert.Single(Directory.GetFiles(dir));
        }

        [Fact]
        public void ViewMenuAndCloseButtonsHideAndShowThePanels()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            item(form, "MPMMBannerMenuItem").PerformClick();
            Assert.False(shown(form, "topPanel"));
            item(form, "MPMMBannerMenuItem").PerformClick();
            Assert.True(shown(form, "topPanel"));
            TestApp.Call(form, "pbBannerClose_Click", null, EventArgs.Empty);
            Assert.False(shown(form, "topPanel"));
            item(form, "MPMMPageSummaryMenuItem").PerformClick();
            Assert.False(shown(form, "pnlSummaryHolder"));
            item(form, "MPMMRelatedTopicsMenuItem").PerformClick();
            Assert.False(shown(form, "pnlPageInfoHolder"));
            TestApp.Call(form, "miRelatedTopics_Click", null, new QMenuEventArgs());
            Assert.True(shown(form, "pnlRelDocsHolder"));
            TestApp.Close(form);
            Assert.False(Settings.IsBannerVisible);
        }

        [Fact]
        public void HelpAndTutorialOpenTheirPages()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            item(form, "miHelp").PerformClick();
            Assert.Equal("Help.htm", loaded(form).Name);
            item(form, "miTutorial").PerformClick();
            Assert.Equal("Tutorial.htm", loaded(form).Name);
            TestApp.Close(form);
        }

        [Fact]
        public void PageItemsFollowThePageAndMethodology()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            MPMMMainMenuEx mainMenu = menu(form);
            MPMMButtonBar bar = TestApp.Get<MPMMButtonBar>(form, "mainBtnBar");
            Methodology core = MethodologyController.GetMethodology(Settings.SystemMethodologyID, true);
            Methodology mine = MethodologyController.GetMethodology(Settings.MyMPMM_MethodologyID, true);
            Document corePage = DocumentController.GetDocument(DocumentController.ListDocuments(core.ID, true)[0].ID);
            Document myPage = DocumentController.GetDocument(DocumentController.ListDocuments(mine.ID, true)[0].ID);
            MenuControllerEx.SetCopiedDocumentID(corePage.ID);
            mainMenu.OnDocumentChanged(core, corePage);
            Assert.True(item(form, "miCopy").Enabled && bar.PrintEnabled && bar.ExportEnabled);
            Assert.False(item(form, "miEdit").Enabled || item(form, "miDelete").Enabled || mainMenu.MPMMPasteMenuItem.Enabled || bar.EditEnabled || bar.CreateEnabled);
            mainMenu.OnDocumentChanged(mine, myPage);
            Assert.True(item(form, "miEdit").Enabled && mainMenu.MPMMPasteMenuItem.Enabled && bar.EditEnabled && bar.ImportEnabled);
            myPage.UserEditable = false;
            mainMenu.OnDocumentChanged(mine, myPage);
            Assert.False(item(form, "miRename").Enabled || bar.CreateEnabled);
            mainMenu.OnDocumentChanged(mine, null);
            Assert.False(item(form, "miCopy").Enabled || item(form, "miAddToFavourites").Enabled || bar.PrintEnabled || bar.ExportEnabled);
            TestApp.Close(form);
        }

        private static void turnRestoreOff(Form dialog)
        {
            TestApp.Get<CheckBox>(dialog, "chkRestoreTabs").Checked = false;
            TestApp.Call(dialog, "btnOK_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void SectionTabsOpenSwitchCloseAndComeBackNextStart()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            SectionTabs tabs = TestApp.Get<SectionTabs>(form, "secTabs");
            IList open = TestApp.Get<IList>(tabs, "Tabs");
            int home = loaded(form).ID;
            TestApp.Call(tabs, "btnNew_Click", null, EventArgs.Empty);
            Assert.Equal(-999, SectionTabsController.GetCurrentDocumentID());
            TestApp.Call(form, "miGoToHelp_Click", null, new QMenuEventArgs());
            Assert.Equal(id("Help.htm"), SectionTabsController.GetCurrentDocumentID());
            OpenNewTabEventArgs e = new OpenNewTabEventArgs();
            e.DocumentID = id("Tutorial.htm");
            TestApp.Call(form, "cvMain_OpenInNewTabSelected", e);
            Assert.Equal(3, open.Count);
            Assert.Equal("Help.htm", loaded(form).Name);
            TestApp.Call(tabs, "tab_Click", open[0], EventArgs.Empty);
            Assert.Equal(home, loaded(form).ID);
            TestApp.Call(tabs, "btnClose_Click", null, EventArgs.Empty);
            Assert.Equal("Help.htm", loaded(form).Name);
            e.OpenInForeground = true;
            TestApp.Call(form, "cvMain_OpenInNewTabSelected", e);
            Assert.Equal("Tutorial.htm", loaded(form).Name);
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            open = TestApp.Get<IList>(TestApp.Get<SectionTabs>(form, "secTabs"), "Tabs");
            Assert.Equal(3, open.Count);
            Assert.Equal("Tutorial.htm", loaded(form).Name);
            TestApp.Answer(new Action<Form>(turnRestoreOff));
            TestApp.Call(options(form), "btnTabOptions_Click", null, EventArgs.Empty);
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            Assert.Single(TestApp.Get<IList>(TestApp.Get<SectionTabs>(form, "secTabs"), "Tabs"));
            Assert.Equal(Settings.HomeDocumentID, loaded(form).ID);
            TestApp.Close(form);
        }
    }
}
