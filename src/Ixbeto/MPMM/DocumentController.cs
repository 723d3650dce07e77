namespace Ixbeto.MPMM
{
    public class DocumentController
    {
        public static bool DocumentExists(int id, bool isUserDB) { return false; }
        public static Document GetDocument(int id) { return GetDocument(id, true); }
        public static Document GetDocument(int id, bool isUserDB) { return new Document(id, isUserDB); }
        /// <summary>First page with that name in any methodology, or null.</summary>
        public static DocumentBase GetDocument(string name, bool isUserDB) { return null; }
        public static DocumentBaseCollection GetDocuments(string name, bool isUserDB) { return new DocumentBaseCollection(); }
        public static DocumentBase GetDocumentByMethodology(string name, int methodologyID, bool isUserDB) { return null; }
        /// <summary>Pages of a methodology in tree order (parent first, then children by SortOrder).</summary>
        public static DocumentBaseCollection ListDocuments(int methodologyID, bool isUserDB) { return new DocumentBaseCollection(); }
        public static DocumentBaseCollection ListAllDocuments(bool isUserDB) { return new DocumentBaseCollection(); }
        /// <summary>Children of a page ordered by SortOrder.</summary>
        public static DocumentBaseCollection ListChildren(int parentID, bool isUserDB) { return new DocumentBaseCollection(); }
        public static DocumentBaseCollection ListRelated(int documentID, bool isUserDB) { return new DocumentBaseCollection(); }
        /// <summary>Adds a page as the last child of parentID; returns it with its new id.</summary>
        public static Document CreateDocument(string name, int parentID, int methodologyID, ContentType type, string summary, string content) { return null; }
        /// <summary>Writes Name, Summary, Content, ParentID, SortOrder, UserEditable of the page.</summary>
        public static void SaveDocument(Document doc) { }
        /// <summary>Deletes the page, its children and their related rows.</summary>
        public static void DeleteDocument(int id) { }
        public static Document CopyDocument(Document doc, DocumentBase parent, bool copyChildren, bool toUserDB, int methodologyID) { return null; }
        public static Document CopyDocument(Document doc, string newName, int methodologyID, ContentType type, bool copyChildren, bool toUserDB) { return null; }
        public static void CompressBinaryContent() { }
        public static void DeleteTrialWelcomePages() { }
        public static void ToggleUserEditableFlagForAllDocuments(bool isEditable) { }
    }
}
