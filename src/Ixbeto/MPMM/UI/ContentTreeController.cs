namespace Ixbeto.MPMM.UI
{
    public class ContentTreeController
    {
        public static void Init(ContentTree tree) { }
        public static void RemoveDocument(DocumentBase doc, bool deleteFromDB) { }
    }
}
