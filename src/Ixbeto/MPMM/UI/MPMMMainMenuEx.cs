using System.Windows.Forms;
using Ixbeto.MPMM.Config;
using Qios.DevSuite.Components;

namespace Ixbeto.MPMM.UI
{
    public class MPMMMenuItemEx : QMenuItem
    {
        public int DocumentID = -1;
    }

    public class MPMMMainMenuEx : QMainMenu
    {
        public event QMenuEventHandler miNewClick, miOpenClick, miSaveClick, miSaveAsClick, miPrintClick, miPageSetupClick, miExitClick, miEditClick, miCopyClick, miPasteClick, miRenameClick, miDuplicateClick, miDeleteClick, miSearchClick, miBannerClick, miPageSummaryClick, miRelatedTopicsClick, miAddToFavouritesClick, miOrganizeFavouritesClick, miImportClick, miExportClick, miDocIndexClick, miOptionsClick, miGoToHelpClick, miTutorialClick, miAboutClick;
        public QMenuItem MPMMBannerMenuItem = new QMenuItem();
        public QMenuItem MPMMPageSummaryMenuItem = new QMenuItem();
        public QMenuItem MPMMRelatedTopicsMenuItem = new QMenuItem();
        public QMenuItem MPMMPasteMenuItem = new QMenuItem();
        public bool IsTrial;
        public MPMMMainMenuEx(Form owner, MPMMButtonBar buttonBar, ProductEdition edition) { }
        public void OnDocumentChanged(Methodology methodology, Document doc) { }
        public void DisableMPMMMenu() { }
        public void EnableMPMMMenu() { }
        public static bool IsDatabaseLocationOK(string path) { return IsDatabaseLocationOK(path, false); }
        public static bool IsDatabaseLocationOK(string path, bool mustHoldDatabase) { return true; }
    }
}
