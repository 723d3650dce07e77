using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    public class ContentNode : TreeNode
    {
        public DocumentBase NodeContent;
    }

    public class ContentTree : TreeView
    {
        public event ContentSelectedEventHandler ContentSelected;
        public event ContentSelectedEventHandler DeletePage;
        public bool AllowDragDrop;
        public bool ManageMode;
        public bool PagesEditable;
        public bool IsTrial;
        public ContentNode CurrentSelectedNode { get { return SelectedNode as ContentNode; } set { SelectedNode = value; } }
        public bool CanGoNext { get { return false; } }
        public bool CanGoPrevious { get { return false; } }
        public bool IsTreeEmpty { get { return Nodes.Count == 0; } }
        public void LoadUpInitialNodes() { }
        public void ExpandToDocument(DocumentBase doc) { }
        public void ExpandNodesForTrial(int methodologyID) { }
        public void NextPage() { }
        public void PreviousPage() { }
        public void DoCreatePage() { }
        public void BeginRename() { }
        public void DoDelete() { }
        public void DoDuplication() { }
        public void DoImportPage() { }
        public void DoExportPage() { }
        public void AddDocument(Document doc) { }
        public void UpdateNodeIcon(Document doc) { }
        public DocumentBase GetSelectedDocument() { return null; }
    }
}
