using System.Reflection;

namespace Ixbeto.MPMM.Config
{
    public enum ProductEdition
    {
        Standard = 0,
        Enterprise = 1
    }

    public class Settings
    {
        public static int SystemMethodologyID { get { return 1; } }
        public static int MyMPMM_MethodologyID { get { return 2; } }
        public static bool IsFirstRun { get { return true; } set { } }
        public static string MPMMAppDataPath { get { return ""; } }
        public static string UserDatasourcePath { get { return ""; } }
        public static string UserHtmlResourcesPath { get { return ""; } }
        public static string MPMMTempFilePath { get { return ""; } }
        public static string TemplateDatasourcePath(string exePath) { return ""; }
        public static bool HasStandaloneDatabase() { return false; }
        public static void RenameStandAloneDatabase() { }
        public static void CopyExistingDatabaseToNewLocation(string path) { }
        public static void SetUpBasePath(string path) { }
        public static void updateConfig() { }
        public static void SetFirstRun(string exePath, Assembly asm, out bool updateCore, out bool copyTemplateDB, out bool doCompression) { updateCore = false; copyTemplateDB = false; doCompression = false; }
        public static void CopyTemplateDB() { }
        public static void CopyStylesheets(string exePath) { }
        public static ProductEdition ProductEdition { get { return ProductEdition.Enterprise; } set { } }
        public static string TempRestorePath { get { return ""; } set { } }
        public static string UserFavourites { get { return ""; } set { } }
        public static string UserRecentPages { get { return ""; } set { } }
        /// <summary>Whether the open section tabs are restored at the next start (the tab option).</summary>
        public static bool RestoreTabs { get { return true; } set { } }
        /// <summary>The open section tabs saved on exit.</summary>
        public static string SavedTabs { get { return ""; } set { } }
        public static int AppHeight { get { return -1; } set { } }
        public static int AppWidth { get { return -1; } set { } }
        public static int AppX { get { return -1; } set { } }
        public static int AppY { get { return -1; } set { } }
        public static int MethodologyManagerPanelWidth { get { return -1; } set { } }
        public static int PageInfoPanelWidth { get { return -1; } set { } }
        public static int PageInfoPanelHeight { get { return -1; } set { } }
        public static double PageInfoSplitterRatio { get { return -1; } set { } }
        public static int DefaultMethodologyID { get { return 1; } set { } }
        public static int HomeDocumentID { get { return 1; } set { } }
        public static bool IsBrandingApplied { get { return false; } set { } }
        public static bool IsRelatedDocsVisible { get { return true; } set { } }
        public static bool IsPageSummaryVisible { get { return true; } set { } }
        public static bool IsBannerVisible { get { return true; } set { } }
        public static bool UseOfficeEditors { get { return false; } set { } }
        public static bool DisplayOneTreeviewBranch { get { return false; } set { } }
        public static int HistoryPageCount { get { return 10; } set { } }
        public static bool AnyDialogsSupressed() { return false; }
        public static void ResetOptionalWarnings() { }
        /// <summary>Whether the named optional warning was turned off with "don't show this again".</summary>
        public static bool IsWarningSuppressed(string name) { return false; }
        public static void SuppressWarning(string name) { }
    }
}
