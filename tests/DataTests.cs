using System.Data;
using System.IO;
using Ixbeto.MPMM;
using Ixbeto.MPMM.Config;
using Xunit;

namespace MPMM.Tests
{
    public class DataTests
    {
        /// <summary>A new data folder holding a copy of the template database.</summary>
        private static void newDatabase()
        {
            TestApp.NewDataFolder();
            Settings.CopyTemplateDB();
        }

        [Fact]
        public void FirstRunBuildsTheDatabaseAndPageFolders()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            try
            {
                Assert.True(File.Exists(Settings.UserDatasourcePath));
                Assert.False(Settings.IsFirstRun);
                Assert.Contains("<Value>true</Value>", File.ReadAllText(Settings.UserDatasourcePath));
                DocumentBase gallery = DocumentController.GetDocument("Project Charts", true);
                Assert.True(File.Exists(Path.Combine(Path.Combine(Settings.UserHtmlResourcesPath, gallery.ID.ToString()), "chart.png")));
                Assert.True(File.Exists(Path.Combine(Settings.UserHtmlResourcesPath, "mpmm.css")));
            }
            finally
            {
                TestApp.Close(form);
            }
        }

        [Fact]
        public void ImagesCompressOnceAndReadBackPlain()
        {
            newDatabase();
            byte[] plain = DocumentImageController.ListAll(true)[0].ImageContent;
            DocumentController.CompressBinaryContent();
            DocumentController.CompressBinaryContent();
            MethodologyController.ResetDatasources();
            Assert.Equal(plain, DocumentImageController.ListAll(true)[0].ImageContent);
        }

        [Fact]
        public void VersionOneDatabaseIsUpgraded()
        {
            newDatabase();
            DataSet ds = new DataSet();
            ds.ReadXml(Settings.UserDatasourcePath, XmlReadMode.ReadSchema);
            ds.Tables["Document"].Columns.Remove("UserEditable");
            ds.Tables["Info"].Rows.Find("SchemaVersion")["Value"] = "1";
            ds.WriteXml(Settings.UserDatasourcePath, XmlWriteMode.WriteSchema);
            MethodologyController.ResetDatasources();
            Assert.True(DatabaseUpdateController.IsDatabaseUpdateRequired(true));
            DatabaseUpdateController.UpdateDatabase(true);
            MethodologyController.ResetDatasources();
            Assert.False(DatabaseUpdateController.IsDatabaseUpdateRequired(true));
            Assert.False(DocumentController.GetDocument(Settings.HomeDocumentID).UserEditable);
            Assert.True(DocumentController.GetDocument(DocumentController.GetDocument("My Notes", true).ID).UserEditable);
        }

        [Fact]
        public void TrialPagesAreDeleted()
        {
            newDatabase();
            DocumentController.DeleteTrialWelcomePages();
            MethodologyController.ResetDatasources();
            Assert.Empty(DocumentController.GetDocuments("Free Trial.htm", true));
            Assert.Throws<DocumentNotFoundException>(new System.Action(loadTrialPage));
        }

        [Fact]
        public void CopyDocumentCopiesChildrenAndImages()
        {
            newDatabase();
            Document lifecycle = DocumentController.GetDocument(DocumentController.GetDocument("Project Lifecycle", true).ID);
            string images = Path.Combine(Settings.UserHtmlResourcesPath, lifecycle.ID.ToString());
            Directory.CreateDirectory(images);
            File.WriteAllText(Path.Combine(images, "a.png"), "x");
            Document copy = DocumentController.CopyDocument(lifecycle, "Lifecycle Copy", Settings.MyMPMM_MethodologyID, ContentType.Gallery, true, true);
            Assert.Equal(ContentType.Gallery, copy.DocumentType);
            Assert.True(copy.UserEditable);
            DocumentBaseCollection mine = DocumentController.ListDocuments(Settings.MyMPMM_MethodologyID, true);
            Assert.Equal(new string[] { "My MPMM", "My Notes", "Lifecycle Shortcut", "Lifecycle Copy", "Initiation", "Business Case", "Planning" }, names(mine));
            Assert.True(File.Exists(Path.Combine(Path.Combine(Settings.UserHtmlResourcesPath, copy.ID.ToString()), "a.png")));
        }

        [Fact]
        public void StandaloneDatabaseMovesToTheNewLocation()
        {
            newDatabase();
            Assert.True(Settings.HasStandaloneDatabase());
            string local = Settings.MPMMAppDataPath;
            Directory.CreateDirectory(Path.Combine(Settings.UserHtmlResourcesPath, "1"));
            string target = Path.Combine(local, "shared");
            Directory.CreateDirectory(target);
            Settings.CopyExistingDatabaseToNewLocation(target);
            Assert.Equal(target, Settings.MPMMAppDataPath);
            Assert.True(File.Exists(Path.Combine(target, "MPMMUser.dat")));
            Assert.True(Directory.Exists(Path.Combine(Path.Combine(target, "Resources"), "1")));
            Assert.True(File.Exists(Path.Combine(local, "MPMMUser.dat.old")));
            Assert.False(Settings.HasStandaloneDatabase());
        }

        private static void loadTrialPage()
        {
            new Document(9, true);
        }

        private static string[] names(DocumentBaseCollection docs)
        {
            string[] result = new string[docs.Count];
            for (int i = 0; i < docs.Count; i++)
                result[i] = docs[i].Name;
            return result;
        }
    }
}
