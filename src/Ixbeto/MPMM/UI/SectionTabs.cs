using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public class SectionTabs : Panel
    {
        public event TabSelectedEventHandler TabSelected;
        public ProductEdition Edition;
        public ContentType SelectedContentType;
        public void ReloadTabs() { }
        public void SetCurrentTab(int tabID) { }
    }

    public class SectionTabsController
    {
        public static void Init(SectionTabs tabs) { }
        public static void UpdateCurrentTab(string name, int documentID) { }
        public static void AddTab(string name, int documentID, bool inForeground) { }
        public static int GetCurrentDocumentID() { return -1; }
        public static void DoCloseDownTasks() { }
    }
}
