namespace Ixbeto.MPMM.UI
{
    public class PageController
    {
        public Document CurrentDocument { get { return null; } }
        public bool CanGoBack { get { return false; } }
        public bool CanGoForward { get { return false; } }
        public void SetCurrent(Document doc) { }
        public Document Back() { return null; }
        public Document Forward() { return null; }
        public void RemoveDocument(DocumentBase doc) { }
    }
}
