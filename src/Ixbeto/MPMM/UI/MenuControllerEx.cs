using System.Windows.Forms;
using Qios.DevSuite.Components;

namespace Ixbeto.MPMM.UI
{
    public class MenuControllerEx
    {
        public static void Init(Form owner, QMenuEventHandler pageHandler, MPMMMainMenuEx menu) { }
        public static void CreateRecentPagesMenuItem(int documentID, int methodologyID, string name, string methodologyName) { }
        public static void CreateFavouritesMenuItem(int documentID, int methodologyID, string name, string methodologyName) { }
        public static void SetUpFavouritesMenu() { }
        public static void TrimRecentPagesMenu() { }
        public static void HideIntroductionMenuItem() { }
        public static void SetCopiedDocumentID(int id) { }
        public static bool HasCopiedDocument() { return false; }
        public static int GetCopiedDocumentID() { return -1; }
        public static void DoCloseDownTasks() { }
    }
}
