namespace Ixbeto.MPMM.UI
{
    public class ContentTreeController
    {
        private static ContentTree _tree;

        public static void Init(ContentTree tree)
        {
            _tree = tree;
        }

        public static void RemoveDocument(DocumentBase doc, bool deleteFromDB)
        {
            _tree.RemoveDocument(doc, deleteFromDB);
        }
    }
}
