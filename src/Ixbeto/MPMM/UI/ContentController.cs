namespace Ixbeto.MPMM.UI
{
    public class ContentController
    {
        public static void Init(ContentManagerEx view, PageInfoEmbossedPanel summary, RelatedContentEmbossedPanel related) { }
        public static void DoEdit(int documentID) { }
        public static void CheckCurrentDocumentForChanges() { }
        public static void DoCloseDownTasks() { }
    }
}
