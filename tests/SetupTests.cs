/*
 * Exercises what the main window does while it starts: a locator or client DLL next to the
 * executable, a database that has gone missing, a restore left pending by a backup, a first run on
 * an existing database, and the About box with a trial licence. Each test points the data folder
 * at a new temporary folder and queues answers to the modal dialogs the start will raise. It then
 * builds the window and checks the captions answered and the database location in Settings. Tests
 * run one at a time because they share settings, environment variables and files beside the
 * executable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Ixbeto.MPMM;
using Ixbeto.MPMM.Config;
using Xheo.Licensing;
using Xunit;

namespace MPMM.Tests
{
    public class SetupTests
    {
        /// <summary>
        /// Resolves a name in the running executable's folder. The DLLs the tests write there are
        /// zero bytes long, so the start can only react to the file existing. Each test deletes its
        /// DLL in finally so that later starts do not see it.
        /// </summary>
        private static string ExeSide(string name)
        {
            return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), name);
        }

        /// <summary>
        /// Each call makes a separate folder named with a GUID in "N" format (32 hex digits, no
        /// hyphens). Folders are never removed afterwards.
        /// </summary>
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mpmm-setup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Builds the main window as Main does; returns whether the constructor aborted, and
        /// clears the flag for the next test.
        /// </summary>
        private static bool StartAborts()
        {
            // A non-trial licence is handed in before the constructor runs, the same way Start
            // does it.
            TestApp.HandInLicence(false);
            MainLayoutEnt form = new MainLayoutEnt();
            // The constructor reports an abort through a private static field rather than by
            // throwing. The field outlives the instance, so it is reset to false here or the next
            // construction would read a stale true.
            FieldInfo abort = typeof(MainLayoutEnt).GetField("_abort", BindingFlags.Static | BindingFlags.NonPublic);
            bool aborted = (bool)abort.GetValue(null);
            abort.SetValue(null, false);
            // A window whose start aborted is only disposed. One that started goes through
            // TestApp.Close, whose Closing handler saves the settings that the next start reads.
            if (aborted)
                form.Dispose();
            else
                TestApp.Close(form);
            return aborted;
        }

        [Fact]
        public void LocatorDllAsksForTheFolderOnFirstStart()
        {
            string dll = ExeSide("MPMMLocator.dll");
            File.WriteAllBytes(dll, new byte[0]);
            try
            {
                TestApp.NewDataFolder();
                // Cancel answers the first dialog, and the second one to appear must be "Missing
                // folder". Its OK ends the start.
                List<string> seen = TestApp.Answer(DialogResult.Cancel, DialogResult.OK);
                Assert.True(StartAborts());
                Assert.Equal("Missing folder", seen[1]);

                string shared = NewFolder();
                string local = Settings.MPMMAppDataPath;
                // Names a folder that does not exist inside the new folder. After the location
                // dialog the start aborts, and the data path stays at the local folder captured
                // before.
                seen = TestApp.Answer(TestApp.Fill(Path.Combine(shared, "none"), "OK"), DialogResult.OK);
                Assert.True(StartAborts());
                Assert.Equal("MPMM Database Location", seen[1]);
                Assert.Equal(local, Settings.MPMMAppDataPath);

                // With an existing folder the start completes, adopts the folder as the data path
                // and creates MPMMUser.dat in it.
                TestApp.Answer(TestApp.Fill(shared, "OK"));
                Assert.False(StartAborts());
                Assert.Equal(shared, Settings.MPMMAppDataPath);
                Assert.True(File.Exists(Path.Combine(shared, "MPMMUser.dat")));
            }
            finally
            {
                File.Delete(dll);
            }
        }

        [Fact]
        public void LocatorDllMovesAStandaloneDatabaseWhenAsked()
        {
            string dll = ExeSide("MPMMLocator.dll");
            // A plain first start without the DLL creates a standalone database. The DLL is
            // written only afterwards, so the next start finds an existing local database.
            TestApp.NewDataFolder();
            Assert.False(StartAborts());
            string local = Settings.UserDatasourcePath;
            File.WriteAllBytes(dll, new byte[0]);
            try
            {
                string shared = NewFolder();
                // Yes answers "Database upgrade", then the chosen shared folder is filled in. The
                // database must end up in the shared folder and be gone from its old path.
                List<string> seen = TestApp.Answer(DialogResult.Yes, TestApp.Fill(shared, "OK"));
                Assert.False(StartAborts());
                Assert.Equal("Database upgrade", seen[0]);
                Assert.Equal(shared, Settings.MPMMAppDataPath);
                Assert.True(File.Exists(Path.Combine(shared, "MPMMUser.dat")));
                Assert.False(File.Exists(local));
            }
            finally
            {
                File.Delete(dll);
            }
        }

        [Fact]
        public void ClientDllSetsAStandaloneDatabaseAside()
        {
            string dll = ExeSide("MPMMClient.dll");
            TestApp.NewDataFolder();
            Assert.False(StartAborts());
            string local = Settings.MPMMAppDataPath;
            // Moves the base path to another new folder and marks the next start as a first run.
            // With the client DLL present, that start must leave no MPMMUser.dat in the earlier
            // local folder.
            Settings.SetUpBasePath(NewFolder());
            Settings.IsFirstRun = true;
            File.WriteAllBytes(dll, new byte[0]);
            try
            {
                string chosen = NewFolder();
                TestApp.Answer(TestApp.Fill(chosen, "OK"));
                Assert.False(StartAborts());
                Assert.False(File.Exists(Path.Combine(local, "MPMMUser.dat")));
                Assert.Equal(chosen, Settings.MPMMAppDataPath);
                Assert.True(File.Exists(Path.Combine(chosen, "MPMMUser.dat")));
            }
            finally
            {
                File.Delete(dll);
            }
        }

        [Fact]
        public void MissingDatabaseAsksForItAtTheNextStart()
        {
            TestApp.NewDataFolder();
            Assert.False(StartAborts());
            string moved = NewFolder();
            // Takes the database away from the data folder and drops the cached datasources, so
            // the next start cannot open it.
            File.Move(Settings.UserDatasourcePath, Path.Combine(moved, "MPMMUser.dat"));
            MethodologyController.ResetDatasources();
            string home = Settings.MPMMAppDataPath;
            // Four answers in order: OK to "Database not available", an empty new folder in
            // "Locate the MPMM Database", then OK to the location and "not valid" messages. The
            // path must not change.
            List<string> seen = TestApp.Answer(DialogResult.OK, TestApp.Fill(NewFolder(), "OK"), DialogResult.OK, DialogResult.OK);
            Assert.True(StartAborts());
            Assert.Equal(new string[] { "Database not available", "Locate the MPMM Database", "MPMM Database Location", "Database location not valid" }, seen.ToArray());
            Assert.Equal(home, Settings.MPMMAppDataPath);

            // Pointing at the folder that now holds the file ends with "Database Change Complete"
            // and the data path moved there, although the start still aborts.
            seen = TestApp.Answer(DialogResult.OK, TestApp.Fill(moved, "OK"), DialogResult.OK);
            Assert.True(StartAborts());
            Assert.Equal(new string[] { "Database not available", "Locate the MPMM Database", "Database Change Complete" }, seen.ToArray());
            Assert.Equal(moved, Settings.MPMMAppDataPath);
        }

        [Fact]
        public void BackupIsRestoredAtTheNextStart()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            // Looks the page up by name, then loads it again by ID so that Content is filled in.
            Document page = DocumentController.GetDocument(DocumentController.GetDocument("Project Charts", true).ID, true);
            string content = page.Content;
            string pageFolder = Path.Combine(Settings.UserHtmlResourcesPath, page.ID.ToString());
            string zip = Path.Combine(NewFolder(), "backup.zip");
            ShowSettings options = new ShowSettings(false, null);
            // The Save dialog gets the zip path, and OK closes the second dialog, "Backup
            // complete".
            List<string> seen = TestApp.Answer(TestApp.Fill(zip, "Save"), DialogResult.OK);
            TestApp.Call(options, "btnBackup_Click", options, EventArgs.Empty);
            Assert.Equal("Backup complete", seen[1]);

            // Changes the page, removes its resource folder and sets a favourites value so the
            // restore has something to undo.
            page.Content = "<p>changed</p>";
            DocumentController.SaveDocument(page);
            Directory.Delete(pageFolder, true);
            Settings.UserFavourites = "1";
            TestApp.Answer(TestApp.Fill(zip, "Open"), DialogResult.OK);
            // Restoring only puts the backed-up database in TempRestorePath. The data is replaced
            // at the next start, which is why the check that follows looks at that folder.
            TestApp.Call(options, "btnRestore_Click", options, EventArgs.Empty);
            options.Dispose();
            Assert.True(File.Exists(Path.Combine(Settings.TempRestorePath, "MPMMUser.dat")));
            TestApp.Close(form);

            MethodologyController.ResetDatasources();
            // A start on the same data folder applies the pending restore. It brings back the page
            // text and chart.png and clears both TempRestorePath and the favourites value.
            TestApp.Close(TestApp.Start(false, false));
            Assert.Equal(content, DocumentController.GetDocument(page.ID, true).Content);
            Assert.True(File.Exists(Path.Combine(pageFolder, "chart.png")));
            Assert.Equal("", Settings.TempRestorePath);
            Assert.Equal("", Settings.UserFavourites);
        }

        [Fact]
        public void FirstRunOnAnExistingDatabaseReplacesTheCoreContent()
        {
            // A first start creates the database. One core page (Help.htm) and one page of the My
            // MPMM methodology are then edited before the next start is marked as a first run
            // again.
            TestApp.Close(TestApp.Start(false, true));
            Document core = DocumentController.GetDocument(DocumentController.GetDocumentByMethodology("Help.htm", Settings.SystemMethodologyID, true).ID, true);
            string coreContent = core.Content;
            core.Content = "<p>edited core</p>";
            DocumentController.SaveDocument(core);
            Document mine = DocumentController.GetDocument(DocumentController.ListDocuments(Settings.MyMPMM_MethodologyID, true)[0].ID, true);
            mine.Content = "<p>my own</p>";
            DocumentController.SaveDocument(mine);
            Settings.IsFirstRun = true;
            MethodologyController.ResetDatasources();

            // Clicks Import on the "Update Core Content" dialog with no text typed. Core content
            // is reset while the user's own page keeps its edit.
            List<string> seen = TestApp.Answer(TestApp.Fill(null, "Import"));
            TestApp.Close(TestApp.Start(false, false));
            Assert.Equal("Update Core Content", seen[0]);
            Assert.Equal(coreContent, DocumentController.GetDocument(core.ID, true).Content);
            Assert.Equal("<p>my own</p>", DocumentController.GetDocument(mine.ID, true).Content);
        }

        [Fact]
        public void RegisterWithATrialLicenceIsRefusedAndChangesNothing()
        {
            // Opens the settings form in its About mode and gives it a trial licence directly
            // instead of through the provider.
            ShowSettings about = new ShowSettings(true, null);
            about.License = new ExtendedLicense(true, "TEST-0002", "Test User", "Test Organisation");
            TestApp.Call(about, "ShowSettings_Load", about, EventArgs.Empty);
            string name = TestApp.Get<Label>(about, "lblProductName").Text;
            string reg = TestApp.Get<Label>(about, "lblRegInfo").Text;
            // Registering with a trial licence must leave both labels as Load set them and keep
            // the licence a trial.
            TestApp.Call(about, "btnRegister_Click", about, EventArgs.Empty);
            Assert.Equal(name, TestApp.Get<Label>(about, "lblProductName").Text);
            Assert.Equal(reg, TestApp.Get<Label>(about, "lblRegInfo").Text);
            Assert.True(about.License.IsTrial);

            List<string> seen = TestApp.Answer(DialogResult.OK);
            // The debug info handler must raise exactly one dialog, "Failed to get debug data.",
            // which OK dismisses.
            TestApp.Call(about, "btnDebugInfo_Click", about, EventArgs.Empty);
            about.Dispose();
            File.Delete(@"C:\MPMM.txt");
            Assert.Equal(new string[] { "Failed to get debug data." }, seen.ToArray());
        }
    }
}
