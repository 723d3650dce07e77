using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;
using Qios.DevSuite.Components;

namespace Ixbeto.MPMM.UI
{
    public enum MPMMAction { Print }
    public class BuyNow : Form { public BuyNow(MPMMAction action) { } }
    public class MPMMTrialInfo : Form { public MPMMTrialInfo(Document doc) { } }
    public class MPMMDatabaseLocator : Form { public string path = ""; public MPMMDatabaseLocator(bool isSingleUser) { } }
    public class ImportMethodology : Form { }
    public class frmOrganizeFavourites : Form { }
    public class TabOptions : Form { }
    public class HideMethodologies : Form { }
    public class MethodologySearch : Form { public Methodology Methodology; public Document Document; }
    public class MethodologyIndex : Form { public Document Document; public MethodologyIndex(Methodology m) { } }
    public class SaveAsDialogue : Form { public string NewDocumentName; public int MethodologyID; public ContentType DocumentType; public bool CopyChildren; public SaveAsDialogue(ContentType type) { } }
    public class MPMMSplash : Form
    {
        public static void ShowSplashScreen(Form owner) { }
        public static void SetStatus(string status) { }
        public static void CloseForm() { }
    }
    public class ErrorDisplay
    {
        public static void ShowError(Exception ex) { ShowError(ex, ex.Message); }
        public static void ShowError(Exception ex, string message) { Console.Error.WriteLine(message + Environment.NewLine + ex); MessageBox.Show(message, "MPMM", MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    public class BackupController
    {
        public static void DoBackup() { }
        public static void DoRestore() { }
    }
    public class Browser { public static void Launch(string url) { } }
    public class SystemVersion
    {
        public static bool IsW2K() { return false; }
        public static bool IsW98() { return false; }
        public static bool IsWME() { return false; }
    }
    public delegate void RegistrationSuccessfulEventHandler(object sender, RegistrationEventArgs e);
    public class RegistrationEventArgs : EventArgs
    {
        private Xheo.Licensing.ExtendedLicense _license;
        public RegistrationEventArgs(Xheo.Licensing.ExtendedLicense license) { _license = license; }
        public Xheo.Licensing.ExtendedLicense License { get { return _license; } }
    }
}
