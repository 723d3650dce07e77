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

        /// <summary>
        /// Refills the tree's roots, so a change to the hidden methodologies shows at once. The
        /// selected page is selected again where its methodology is still shown.
        /// </summary>
        public static void ReloadTree()
        {
            DocumentBase selected = _tree.GetSelectedDocument();
            _tree.LoadUpInitialNodes();
            if (selected != null)
                _tree.ExpandToDocument(selected);
        }
    }
}
