using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    public delegate void OpenNewTabEventHandler(OpenNewTabEventArgs e);

    public class OpenNewTabEventArgs : System.EventArgs
    {
        public int DocumentID;
        public bool OpenInForeground;
    }

    public class ContentManagerEx : UserControl
    {
        public event ContentSelectedEventHandler ContentSelected;
        public event DocumentChangedEventHandler DocumentChanged;
        public event OpenNewTabEventHandler OpenInNewTabSelected;
        public bool IsTrial;
        public Document LoadedDoc { get { return null; } }
        public void LoadContent(Document doc) { }
        public void LoadBlankContent() { }
        public void DoPageSetup() { }
        public void DoPrintContent() { }
    }
}
