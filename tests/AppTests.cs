/*
 * Exercises the main window and its Options and About dialogs by reaching private fields and
 * handlers by name through TestApp, rather than by clicking on screen. Any modal dialog the code
 * will open is answered ahead of time: TestApp.Answer must be called before the step that raises
 * the dialog, and the list it returns is later compared with dialog captions. Several tests start
 * the application twice, closing the first form so that the layout, settings and files it writes
 * can be read back by the second start. The tests pass true as the second argument of Start for a
 * first start and false to reuse the data left by the previous one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Ixbeto.MPMM;
using Ixbeto.MPMM.Config;
using Ixbeto.MPMM.UI;
using Xunit;

namespace MPMM.Tests
{
    /// <summary>
    /// The jobs that start in the main window as a whole: start, layout kept across starts, trial
    /// mode, printing, Options and About.
    /// </summary>
    public class AppTests
    {
        [Fact]
        public void RefusedLicenceOrFailedStartShowsTheErrorAndAborts()
        {
            // With TestLicense null, GetLicense throws LicenseException when exceptions are
            // allowed and returns null otherwise, so either way no licence reaches the form.
            TestApp.NewDataFolder();
            Xheo.Licensing.ExtendedLicenseProvider.TestLicense = null;
            // One OK answer is queued for the error box, and Assert.Single below then proves that
            // exactly one dialog opened.
            List<string> seen = TestApp.Answer(DialogResult.OK);
            // Only the constructor runs and the form is never shown, so the outcome can only be
            // read from the static _abort flag.
            new MainLayoutEnt();
            Assert.True(TestApp.Get<bool>(typeof(MainLayoutEnt), "_abort"));
            Assert.Single(seen);
            // The flag must be cleared before the next case; otherwise the second assertion on
            // _abort would pass even if the schema check never ran.
            clearAbort();

            // A damaged database at a later start fails the schema check.
            TestApp.Close(TestApp.Start(false, true));
            // The start above leaves a valid database, which is then overwritten with text that
            // cannot load. ResetDatasources follows so that the next constructor works from this
            // file, as the assertion requires.
            File.WriteAllText(Settings.UserDatasourcePath, "not a database");
            MethodologyController.ResetDatasources();
            seen = TestApp.Answer(DialogResult.OK);
            new MainLayoutEnt();
            Assert.True(TestApp.Get<bool>(typeof(MainLayoutEnt), "_abort"));
            // Only the generic error caption may appear, so a damaged database must not also bring
            // up a licence refusal or a second box.
            Assert.Equal(new string[] { "MPMM Error" }, seen.ToArray());
            clearAbort();
        }

        [Fact]
        public void FirstStartOpensTheHomePage()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            try
            {
                ContentManagerEx cvMain = TestApp.Get<ContentManagerEx>(form, "cvMain");
                Assert.Equal(Settings.HomeDocumentID, cvMain.LoadedDoc.ID);
                // A new database is expected to give exactly two top-level nodes in the content
                // tree.
                Assert.Equal(2, TestApp.Get<ContentTree>(form, "cTree").Nodes.Count);
                // The title joins the product name with the long name of methodology 1.
                Assert.Equal("MPMM Enterprise - " + MethodologyController.GetMethodology(1, true).LongName, form.Text);
                Assert.Equal(Settings.HomeDocumentID, SectionTabsController.GetCurrentDocumentID());
                Assert.True(TestApp.Get<MPMMButtonBar>(form, "mainBtnBar").NextEnabled);
                Assert.False(Settings.IsFirstRun);
                // The raw datasource file must already contain a true Value element, so the first
                // start has written its changes to disk and not only to memory.
                Assert.Contains("<Value>true</Value>", File.ReadAllText(Settings.UserDatasourcePath));
                DocumentBase gallery = DocumentController.GetDocument("Project Charts", true);
                // Gallery images are unpacked into a subfolder named after the document ID, and
                // the stylesheet goes straight into the resources folder.
                Assert.True(File.Exists(Path.Combine(Path.Combine(Settings.UserHtmlResourcesPath, gallery.ID.ToString()), "chart.png")));
                Assert.True(File.Exists(Path.Combine(Settings.UserHtmlResourcesPath, "mpmm.css")));
            }
            finally
            {
                TestApp.Close(form);
            }
        }

        [Fact]
        public void SecondStartRestoresWindowAndPanelSizes()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            // The window is set to Normal first so that the size saved on close is the 900 by 700
            // set here and not a maximized size.
            form.WindowState = FormWindowState.Normal;
            form.Size = new System.Drawing.Size(900, 700);
            TestApp.Get<Panel>(form, "pnlMethManager").Width = 250;
            // Closing writes the layout. The second Start, with false, reads it back from the same
            // data folder.
            TestApp.Close(form);
            form = TestApp.Start(false, false);
            try
            {
                Assert.Equal(900, form.Width);
                Assert.Equal(250, TestApp.Get<Panel>(form, "pnlMethManager").Width);
            }
            finally
            {
                TestApp.Close(form);
            }
        }

        [Fact]
        public void TrialStartShowsTheTrialWindowAndLimitsPrinting()
        {
            MainLayoutEnt form = TestApp.Start(true, true);
            try
            {
                // A trial start adds this suffix to the title and opens a separate window
                // captioned MPMM Free Trial.
                Assert.EndsWith(" - Trial Version", form.Text);
                Assert.True(isOpen("MPMM Free Trial"));
                Assert.Equal(220, TestApp.Get<Panel>(form, "pnlMethManager").Width);
                // bindContent is called by reflection with a page ID to load that page, just as a
                // tree or menu choice would.
                TestApp.Call(form, "bindContent", DocumentController.GetDocument("Business Case", true).ID);
                // The answer is queued before doPrint because, in trial mode, printing opens the
                // full-version prompt instead of the print dialog.
                List<string> seen = TestApp.Answer(DialogResult.OK);
                TestApp.Call(form, "doPrint");
                Assert.Equal(new string[] { "MPMM Full Version" }, seen.ToArray());
            }
            finally
            {
                TestApp.Close(form);
            }
        }

        [Fact]
        public void FullStartDropsTrialPagesAndPrintsAnyPage()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            try
            {
                // A full start removes the trial welcome pages from the database and leaves the
                // home page editable.
                Assert.Empty(DocumentController.GetDocuments("Free Trial.htm", true));
                Assert.True(DocumentController.GetDocument(Settings.HomeDocumentID).UserEditable);
                Assert.False(isOpen("MPMM Free Trial"));
                TestApp.Call(form, "bindContent", DocumentController.GetDocument("Business Case", true).ID);
                // The two Cancel answers cover the print dialog and the page setup dialog. The
                // checks below show that neither of them was the full-version prompt.
                List<string> seen = TestApp.Answer(DialogResult.Cancel, DialogResult.Cancel);
                TestApp.Call(form, "doPrint");
                TestApp.Call(form, "miPageSetup_Click", null, null);
                Assert.Equal(2, seen.Count);
                Assert.DoesNotContain("MPMM Full Version", seen);
            }
            finally
            {
                TestApp.Close(form);
            }
        }

        [Fact]
        public void OptionsShowBannerAgainAfterItWasClosed()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            try
            {
                // Closing the banner hides topPanel. The Options callback below must bring it
                // back.
                TestApp.Call(form, "pbBannerClose_Click", null, EventArgs.Empty);
                Assert.False(TestApp.Get<Panel>(form, "topPanel").Visible);
                // The callback runs on the Options dialog once it opens. It clicks Show Banner and
                // closes the dialog, so mainBtnBar_Settings returns.
                TestApp.Answer(new Action<Form>(showBannerAndClose));
                TestApp.Call(form, "mainBtnBar_Settings", null, EventArgs.Empty);
                Assert.True(TestApp.Get<Panel>(form, "topPanel").Visible);
                // The visibility is also stored in Settings, so it outlasts this window.
                Assert.True(Settings.IsBannerVisible);
            }
            finally
            {
                TestApp.Close(form);
            }
        }

        [Fact]
        public void OptionsSetHomePageHistoryAndCheckboxesOnOK()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            try
            {
                // The lookup by name gives a DocumentBase. Fetching again by ID gives the full
                // Document that ShowSettings takes as the current page.
                Document doc = DocumentController.GetDocument(DocumentController.GetDocument("Tutorial.htm", true).ID);
                // A warning is suppressed first so that the reset button starts enabled and its
                // click has something to clear.
                Settings.SuppressWarning("Duplicate");
                // false opens the dialog in Options mode with doc as the current page; the About
                // test passes true and no page.
                ShowSettings sett = new ShowSettings(false, doc);
                sett.License = new Xheo.Licensing.ExtendedLicense(false, "S-1", "U", "O");
                sett.Show();
                Button reset = TestApp.Get<Button>(sett, "btnResetDialogs");
                Assert.True(reset.Enabled);
                TestApp.Call(sett, "btnResetDialogs_Click", reset, EventArgs.Empty);
                Assert.False(reset.Enabled);
                Assert.False(Settings.AnyDialogsSupressed());
                TestApp.Call(sett, "btnHomePage_Click", null, EventArgs.Empty);
                Assert.Equal(doc.ID, Settings.HomeDocumentID);
                Assert.Equal(doc.Name, TestApp.Get<Label>(sett, "labPage").Text);
                // Setting Value in code raises ValueChanged but not Scroll, so the Scroll handler
                // is called by hand to refresh the label.
                TestApp.Get<TrackBar>(sett, "spinHistory").Value = 3;
                TestApp.Call(sett, "spinHistory_Scroll", null, EventArgs.Empty);
                Assert.Equal("Keep last 3 pages", TestApp.Get<Label>(sett, "labValue").Text);
                TestApp.Get<CheckBox>(sett, "chktreeViewBranchOption").Checked = true;
                // HistoryPageCount and the tree option change only after btnClose_Click, so the
                // dialog commits its values on close.
                TestApp.Call(sett, "btnClose_Click", null, EventArgs.Empty);
                Assert.Equal(3, Settings.HistoryPageCount);
                Assert.True(Settings.DisplayOneTreeviewBranch);
            }
            finally
            {
                TestApp.Close(form);
            }
        }

        [Fact]
        public void AboutShowsTheLicenceAndCopiesIt()
        {
            TestApp.NewDataFolder();
            // true opens the About view. No page is needed, so gbMainUI stays hidden.
            ShowSettings about = new ShowSettings(true, null);
            // A trial licence with serial S-42 drives the product-name suffix, the serial label
            // and the visible Register button.
            about.License = new Xheo.Licensing.ExtendedLicense(true, "S-42", "U", "O");
            about.Show();
            try
            {
                Assert.Equal(Application.ProductName + " - Trial Version", TestApp.Get<Label>(about, "lblProductName").Text);
                Assert.Equal("S-42", TestApp.Get<Label>(about, "lblSerialNumber").Text);
                Assert.Equal("[Not registered]", TestApp.Get<Label>(about, "lblRegInfo").Text);
                Assert.True(TestApp.Get<Button>(about, "btnRegister").Visible);
                Assert.False(TestApp.Get<GroupBox>(about, "gbMainUI").Visible);
                // The copy link puts the licence text on the clipboard, which must include the
                // serial.
                TestApp.Call(about, "lnkCopy_LinkClicked", null, null);
                Assert.Contains("S-42", Clipboard.GetText());
            }
            finally
            {
                about.Close();
            }
        }

        [Fact]
        public void SaveAsCopiesThePageWithItsChildren()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            try
            {
                TestApp.Call(form, "bindContent", DocumentController.GetDocument("Project Lifecycle", true).ID);
                // fillSaveAs runs on the Save As dialog: it names the copy, picks Gallery, asks
                // for the children to be copied and presses OK.
                TestApp.Answer(new Action<Form>(fillSaveAs));
                TestApp.Call(form, "miSaveAs_Click", null, null);
                // The copy is looked up by name in the My MPMM methodology, where Save As places
                // it.
                DocumentBase copy = DocumentController.GetDocumentByMethodology("Lifecycle Plan", Settings.MyMPMM_MethodologyID, true);
                Assert.Equal(ContentType.Gallery, copy.DocumentType);
                Assert.NotEmpty(DocumentController.ListChildren(copy.ID, true));
            }
            finally
            {
                TestApp.Close(form);
            }
        }

        [Fact]
        public void RegistrationLiftsTheTrialLimits()
        {
            MainLayoutEnt form = TestApp.Start(true, true);
            try
            {
                Document page = DocumentController.GetDocument(DocumentController.GetDocument("Business Case", true).ID);
                TestApp.Call(form, "bindContent", page.ID);
                // ShowRegistrationForm always returns false, so a successful registration is
                // simulated by calling the handler directly with a non-trial licence.
                RegistrationEventArgs e = new RegistrationEventArgs(new Xheo.Licensing.ExtendedLicense(false, "S-2", "U", "O"));
                TestApp.Call(form, "ss_RegistrationSuccessful", null, e);
                Assert.DoesNotContain(" - Trial Version", form.Text);
                Assert.False(TestApp.Get<ContentManagerEx>(form, "cvMain").IsTrial);
                // After registration the same page must remain loaded, now without trial limits.
                Assert.Equal(page.ID, TestApp.Get<ContentManagerEx>(form, "cvMain").LoadedDoc.ID);
            }
            finally
            {
                TestApp.Close(form);
            }
        }

        [Fact]
        public void CustomBannerShowsAtTheNextStartUntilRestored()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            string jpg = Path.Combine(Settings.MPMMTempFilePath, "mine.jpg");
            // The 20-pixel width is what later proves that the banner shown is this file and not
            // the default one.
            using (System.Drawing.Bitmap banner = new System.Drawing.Bitmap(20, 48))
            {
                banner.Save(jpg, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            ShowSettings sett = new ShowSettings(false, null);
            // Fill types the path into the Open dialog. The OK then answers the box that follows.
            TestApp.Answer(TestApp.Fill(jpg, "Open"), DialogResult.OK);
            TestApp.Call(sett, "btnBranding_Click", null, EventArgs.Empty);
            TestApp.Close(form);
            // The custom banner is checked only after a restart, when the saved branding is
            // loaded.
            form = TestApp.Start(false, false);
            string bannerFile = Path.Combine(Settings.MPMMTempFilePath, "MPMMBanner.jpg");
            try
            {
                // Once branding is applied, the right-hand image is hidden and the chosen picture
                // becomes topPanel's background.
                Assert.False(TestApp.Get<PictureBox>(form, "pbRightImage").Visible);
                Assert.Equal(20, TestApp.Get<Panel>(form, "topPanel").BackgroundImage.Width);
                TestApp.Answer(DialogResult.OK);
                TestApp.Call(sett, "btnRestoreBanner_Click", null, EventArgs.Empty);
                Assert.False(Settings.IsBrandingApplied);

                // A banner file that can't be written (immutable, as root ignores read-only).
                chattr("+i", bannerFile);
                // The second recorded caption belongs to the box that follows the Open dialog,
                // which must be the error because the banner file cannot be written.
                List<string> seen = TestApp.Answer(TestApp.Fill(jpg, "Open"), DialogResult.OK);
                TestApp.Call(sett, "btnBranding_Click", null, EventArgs.Empty);
                Assert.Equal("MPMM Error", seen[1]);
                Assert.False(Settings.IsBrandingApplied);
            }
            finally
            {
                // The immutable flag is always removed again, so that the file can later be
                // replaced or deleted.
                chattr("-i", bannerFile);
                TestApp.Close(form);
            }
        }

        /// <summary>_abort is static, so an aborted start would stop every later one.</summary>
        private static void clearAbort()
        {
            // The field is static and non-public, so it is found with those binding flags and set
            // with a null target.
            typeof(MainLayoutEnt).GetField("_abort", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        }

        private static void chattr(string flag, string path)
        {
            // WaitForExit makes sure the flag has changed before the caller goes on, since the
            // next step relies on it.
            System.Diagnostics.Process.Start("chattr", flag + " \"" + path + "\"").WaitForExit();
        }

        private static void fillSaveAs(Form f)
        {
            TestApp.Get<TextBox>(f, "txtName").Text = "Lifecycle Plan";
            TestApp.Get<ComboBox>(f, "cboType").SelectedItem = ContentType.Gallery;
            TestApp.Get<CheckBox>(f, "chkCopyChildren").Checked = true;
            TestApp.Call(f, "btnOK_Click", null, EventArgs.Empty);
        }

        private static void showBannerAndClose(Form f)
        {
            // The button itself is passed as sender, in case the handler reads it.
            TestApp.Call(f, "btnShowBanner_Click", TestApp.Get<Button>(f, "btnShowBanner"), EventArgs.Empty);
            f.Close();
        }

        private static bool isOpen(string caption)
        {
            // Only an exact caption match counts, checked across every form the application has
            // open.
            foreach (Form f in Application.OpenForms)
            {
                if (f.Text == caption)
                    return true;
            }
            return false;
        }
    }
}
