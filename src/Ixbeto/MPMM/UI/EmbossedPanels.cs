using System;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    public class RelatedContentEmbossedPanel : UserControl
    {
        public event EventHandler Close;
        public event ContentSelectedEventHandler ContentSelected;
        public void LoadDocuments(Document doc) { }
        public void Clear() { }
    }

    public class PageInfoEmbossedPanel : UserControl
    {
        public event EventHandler Close;
        public void LoadContent(Document doc) { }
        public void Clear() { }
    }
}
