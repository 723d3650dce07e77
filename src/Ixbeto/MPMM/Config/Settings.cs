/*
 * Keeps per-user options as child elements under a Settings root in UserData.xml, and works out
 * the folders the rest of the program uses. The data root is BasePath when set, else the local
 * application-data folder; the user database, Resources and Temp paths all hang off it. The
 * template database and stylesheets come from a Data folder beside the program. Moving or
 * replacing the database goes through SetUpBasePath or CopyTemplateDB, and both clear the DataSet
 * cached in Database so the next read uses the new file. Optional warnings are kept as one
 * semicolon-separated list.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Ixbeto.MPMM.Config
{
    public enum ProductEdition
    {
        Standard = 0,
        Enterprise = 1
    }

    /// <summary>
    /// The user's settings, one element per value in UserData.xml in the local data folder. Each
    /// get reads the file and each set writes it, so nothing is held between calls.
    /// </summary>
    public class Settings
    {
        private const string DatabaseName = "MPMMUser.dat";
        /// <summary>
        /// Held only in this static field and never written to UserData.xml, so every run starts as
        /// Enterprise until code sets it.
        /// </summary>
        private static ProductEdition _edition = ProductEdition.Enterprise;

        /// <summary>
        /// Fixed ids, not stored; DefaultMethodologyID falls back to SystemMethodologyID (1) when
        /// nothing is saved.
        /// </summary>
        public static int SystemMethodologyID { get { return 1; } }
        public static int MyMPMM_MethodologyID { get { return 2; } }
        /// <summary>
        /// A missing element gives true; a stored value other than True or False (in any case)
        /// makes bool.Parse throw FormatException.
        /// </summary>
        public static bool IsFirstRun { get { return getBool("IsFirstRun", true); } set { setBool("IsFirstRun", value); } }

        public static string MPMMAppDataPath
        {
            get
            {
                string path = getValue("BasePath", "");
                // An unset BasePath, whether missing or empty, means the local folder, which
                // localFolder creates itself.
                if (path == "")
                    return localFolder;
                // Created on every read so callers can write into the chosen folder at once, even
                // if it does not exist yet; CreateDirectory does nothing when it already exists.
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string UserDatasourcePath { get { return Path.Combine(MPMMAppDataPath, DatabaseName); } }
        public static string UserHtmlResourcesPath { get { return Path.Combine(MPMMAppDataPath, "Resources"); } }

        public static string MPMMTempFilePath
        {
            get
            {
                // Created on each read; DoRestore unpacks backups into a Restore folder below it.
                string path = Path.Combine(MPMMAppDataPath, "Temp");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string TemplateDatasourcePath(string exePath)
        {
            return Path.Combine(dataFolder(exePath), "MPMMTemplate.dat");
        }

        /// <summary>
        /// A database in the local folder that is not the one chosen with SetUpBasePath.
        /// </summary>
        public static bool HasStandaloneDatabase()
        {
            // True, for example, when BasePath points to another folder but an MPMMUser.dat is
            // still in the local folder.
            return getValue("BasePath", "") != localFolder && File.Exists(Path.Combine(localFolder, DatabaseName));
        }

        public static void RenameStandAloneDatabase()
        {
            string path = Path.Combine(localFolder, DatabaseName);
            // Any earlier .old copy is removed first because File.Move throws when the target
            // exists; File.Delete does nothing for a missing file.
            File.Delete(path + ".old");
            File.Move(path, path + ".old");
        }

        public static void CopyExistingDatabaseToNewLocation(string path)
        {
            // Order matters: the database and Resources are copied, overwriting, before the
            // original is renamed to .old, and BasePath changes last, so a copy that throws leaves
            // the old location in use.
            File.Copy(Path.Combine(localFolder, DatabaseName), Path.Combine(path, DatabaseName), true);
            string resources = Path.Combine(localFolder, "Resources");
            if (Directory.Exists(resources))
                CopyFolder(resources, Path.Combine(path, "Resources"), true);
            RenameStandAloneDatabase();
            SetUpBasePath(path);
        }

        public static void SetUpBasePath(string path)
        {
            setValue("BasePath", path);
            // Clears the DataSet cached by Database so the next Table call reads from the new
            // path; without it, reads and saves would keep using the old file.
            MethodologyController.ResetDatasources();
        }

        /// <summary>Values are written as they are set; this only makes sure the file exists.</summary>
        public static void updateConfig()
        {
            // A missing file is written with just the empty Settings root that load builds.
            if (!File.Exists(settingsFile))
                load().Save(settingsFile);
        }

        public static void SetFirstRun(string exePath, Assembly asm, out bool updateCore, out bool copyTemplateDB, out bool doCompression)
        {
            // Only whether the user database exists decides the outcome: missing means copy the
            // template and compress its images, present means update it instead, so exactly one of
            // copyTemplateDB and updateCore is true.
            copyTemplateDB = !File.Exists(UserDatasourcePath);
            doCompression = copyTemplateDB;
            updateCore = !copyTemplateDB;
        }

        public static void CopyTemplateDB()
        {
            // Overwrites any existing user database with the template beside the running program,
            // then drops the cached DataSet so the copy is read next.
            File.Copy(TemplateDatasourcePath(Application.ExecutablePath), UserDatasourcePath, true);
            MethodologyController.ResetDatasources();
        }

        public static void CopyStylesheets(string exePath)
        {
            Directory.CreateDirectory(UserHtmlResourcesPath);
            // Only the top-level .css files of the Data folder are copied, replacing files of the
            // same name.
            foreach (string css in Directory.GetFiles(dataFolder(exePath), "*.css"))
                File.Copy(css, Path.Combine(UserHtmlResourcesPath, Path.GetFileName(css)), true);
        }

        public static ProductEdition ProductEdition { get { return _edition; } set { _edition = value; } }
        public static string TempRestorePath { get { return getValue("TempRestorePath", ""); } set { setValue("TempRestorePath", value); } }
        public static string UserFavourites { get { return getValue("UserFavourites", ""); } set { setValue("UserFavourites", value); } }
        public static string UserRecentPages { get { return getValue("UserRecentPages", ""); } set { setValue("UserRecentPages", value); } }
        /// <summary>Whether the open section tabs are restored at the next start (the tab option).</summary>
        public static bool RestoreTabs { get { return getBool("RestoreTabs", true); } set { setBool("RestoreTabs", value); } }
        /// <summary>The open section tabs saved on exit.</summary>
        public static string SavedTabs { get { return getValue("SavedTabs", ""); } set { setValue("SavedTabs", value); } }
        /// <summary>
        /// -1 is returned when nothing is saved yet; values are written and read with the invariant
        /// culture, and a non-numeric stored value makes int.Parse throw.
        /// </summary>
        public static int AppHeight { get { return getInt("AppHeight", -1); } set { setInt("AppHeight", value); } }
        public static int AppWidth { get { return getInt("AppWidth", -1); } set { setInt("AppWidth", value); } }
        public static int AppX { get { return getInt("AppX", -1); } set { setInt("AppX", value); } }
        public static int AppY { get { return getInt("AppY", -1); } set { setInt("AppY", value); } }
        public static int MethodologyManagerPanelWidth { get { return getInt("MethodologyManagerPanelWidth", -1); } set { setInt("MethodologyManagerPanelWidth", value); } }
        public static int PageInfoPanelWidth { get { return getInt("PageInfoPanelWidth", -1); } set { setInt("PageInfoPanelWidth", value); } }
        public static int PageInfoPanelHeight { get { return getInt("PageInfoPanelHeight", -1); } set { setInt("PageInfoPanelHeight", value); } }

        public static double PageInfoSplitterRatio
        {
            // Stored with the round-trip format and the invariant culture, so 0.35 is written as
            // "0.35" and read back as the same double on any locale; -1 means unset.
            get { return double.Parse(getValue("PageInfoSplitterRatio", "-1"), CultureInfo.InvariantCulture); }
            set { setValue("PageInfoSplitterRatio", value.ToString("R", CultureInfo.InvariantCulture)); }
        }

        public static int DefaultMethodologyID { get { return getInt("DefaultMethodologyID", SystemMethodologyID); } set { setInt("DefaultMethodologyID", value); } }
        public static int HomeDocumentID { get { return getInt("HomeDocumentID", 1); } set { setInt("HomeDocumentID", value); } }
        public static bool IsBrandingApplied { get { return getBool("IsBrandingApplied", false); } set { setBool("IsBrandingApplied", value); } }
        public static bool IsRelatedDocsVisible { get { return getBool("IsRelatedDocsVisible", true); } set { setBool("IsRelatedDocsVisible", value); } }
        public static bool IsPageSummaryVisible { get { return getBool("IsPageSummaryVisible", true); } set { setBool("IsPageSummaryVisible", value); } }
        public static bool IsBannerVisible { get { return getBool("IsBannerVisible", true); } set { setBool("IsBannerVisible", value); } }
        public static bool UseOfficeEditors { get { return getBool("UseOfficeEditors", false); } set { setBool("UseOfficeEditors", value); } }
        public static bool DisplayOneTreeviewBranch { get { return getBool("DisplayOneTreeviewBranch", false); } set { setBool("DisplayOneTreeviewBranch", value); } }
        public static int HistoryPageCount { get { return getInt("HistoryPageCount", 10); } set { setInt("HistoryPageCount", value); } }

        public static bool AnyDialogsSupressed()
        {
            // Any non-empty list counts, even one holding a single name.
            return getValue("SuppressedWarnings", "") != "";
        }

        public static void ResetOptionalWarnings()
        {
            setValue("SuppressedWarnings", "");
        }

        /// <summary>Whether the named optional warning was turned off with "don't show this again".</summary>
        public static bool IsWarningSuppressed(string name)
        {
            // Whole names only, case-sensitive: with "Foo;Bar" stored, "Bar" matches at index 1
            // but "Ba" does not. With nothing stored, the split yields one empty entry, so an
            // empty name reads as suppressed.
            return Array.IndexOf(getValue("SuppressedWarnings", "").Split(';'), name) >= 0;
        }

        public static void SuppressWarning(string name)
        {
            // Appends ";name" and trims the leading separator the first time: "" becomes "Foo",
            // then "Foo" becomes "Foo;Bar". The check keeps names from repeating.
            if (!IsWarningSuppressed(name))
                setValue("SuppressedWarnings", (getValue("SuppressedWarnings", "") + ";" + name).TrimStart(';'));
        }

        /// <summary>Copies a folder's files, and its sub-folders when recursive, into dest.</summary>
        internal static void CopyFolder(string source, string dest, bool recursive)
        {
            // dest is made first so the copies have a target; existing files are overwritten, and
            // a non-recursive call copies only top-level files.
            Directory.CreateDirectory(dest);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(dest, Path.GetFileName(file)), true);
            if (!recursive)
                return;
            foreach (string dir in Directory.GetDirectories(source))
                CopyFolder(dir, Path.Combine(dest, Path.GetFileName(dir)), true);
        }

        /// <summary>
        /// Environment.SpecialFolder.LocalApplicationData/CompanyName/ProductName, created as needed.
        /// </summary>
        private static string localFolder
        {
            get
            {
                string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.CompanyName), Application.ProductName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The Data folder beside the program that holds the template and stylesheets.</summary>
        private static string dataFolder(string exePath)
        {
            // exePath must include the file name; its directory is taken and Data is appended.
            return Path.Combine(Path.GetDirectoryName(exePath), "Data");
        }

        /// <summary>
        /// Always under the local folder, never under BasePath, because BasePath is itself read
        /// from this file.
        /// </summary>
        private static string settingsFile { get { return Path.Combine(localFolder, "UserData.xml"); } }

        private static XmlDocument load()
        {
            XmlDocument doc = new XmlDocument();
            // A missing file gives an in-memory document with an empty Settings root, so getters
            // return their defaults without creating the file; only setValue and updateConfig
            // write it.
            if (File.Exists(settingsFile))
                doc.Load(settingsFile);
            else
                doc.AppendChild(doc.CreateElement("Settings"));
            return doc;
        }

        private static string getValue(string name, string defaultValue)
        {
            // The indexer returns the first child element with that name, or null when there is
            // none.
            XmlElement el = load().DocumentElement[name];
            return el == null ? defaultValue : el.InnerText;
        }

        private static void setValue(string name, string value)
        {
            XmlDocument doc = load();
            XmlElement el = doc.DocumentElement[name];
            // The element is added on the first set; the whole document is then saved back, one
            // file write per set.
            if (el == null)
                el = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement(name));
            el.InnerText = value;
            doc.Save(settingsFile);
        }

        private static int getInt(string name, int defaultValue)
        {
            // The default is formatted and then parsed the same way as a stored value, so both go
            // through one path.
            return int.Parse(getValue(name, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        private static void setInt(string name, int value)
        {
            setValue(name, value.ToString(CultureInfo.InvariantCulture));
        }

        private static bool getBool(string name, bool defaultValue)
        {
            // bool.ToString gives "True" or "False", which bool.Parse reads back in any case.
            return bool.Parse(getValue(name, defaultValue.ToString()));
        }

        private static void setBool(string name, bool value)
        {
            setValue(name, value.ToString());
        }
    }
}
