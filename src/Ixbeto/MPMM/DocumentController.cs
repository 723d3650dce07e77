/*
 * Reads and changes pages in the Document table through the DataSet cached in Database. Pages form
 * trees by ParentID, with -1 marking a root and SortOrder ordering siblings. childRows, FindRow
 * and Fill are the shared helpers that the list, create, copy and delete paths go through. Each
 * method that changes rows ends with Database.Save, which rewrites the whole file, so a deep copy
 * saves once per page. The isUserDB flag only sets IsFromUserDB on the results; every read goes to
 * the same table.
 */
using System.Data;
using System.IO;
using System.IO.Compression;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM
{
    public class DocumentController
    {
        public static bool DocumentExists(int id, bool isUserDB)
        {
            return FindRow(id) != null;
        }

        public static Document GetDocument(int id)
        {
            // Treats the page as coming from the user database.
            return GetDocument(id, true);
        }

        public static Document GetDocument(int id, bool isUserDB)
        {
            return new Document(id, isUserDB);
        }

        /// <summary>First page with that name in any methodology, or null.</summary>
        public static DocumentBase GetDocument(string name, bool isUserDB)
        {
            DocumentBaseCollection docs = GetDocuments(name, isUserDB);
            // Matches come in the table's row order, so with duplicate names the first row wins.
            return docs.Count == 0 ? null : docs[0];
        }

        public static DocumentBaseCollection GetDocuments(string name, bool isUserDB)
        {
            DocumentBaseCollection docs = new DocumentBaseCollection();
            foreach (DataRow row in Database.Table("Document").Rows)
            {
                // Exact, case-sensitive match over every row.
                if ((string)row["Name"] == name)
                    docs.Add(Fill(new DocumentBase(), row, isUserDB));
            }
            return docs;
        }

        public static DocumentBase GetDocumentByMethodology(string name, int methodologyID, bool isUserDB)
        {
            foreach (DocumentBase doc in GetDocuments(name, isUserDB))
            {
                if (doc.MethodologyID == methodologyID)
                    return doc;
            }
            return null;
        }

        /// <summary>Pages of a methodology in tree order (parent first, then children by SortOrder).</summary>
        public static DocumentBaseCollection ListDocuments(int methodologyID, bool isUserDB)
        {
            DocumentBaseCollection docs = new DocumentBaseCollection();
            // The methodology's roots in SortOrder order, each followed by its whole subtree.
            foreach (DataRow row in Database.Table("Document").Select("ParentID = -1 AND MethodologyID = " + methodologyID, "SortOrder"))
                addTree(docs, row, isUserDB);
            return docs;
        }

        private static void addTree(DocumentBaseCollection docs, DataRow row, bool isUserDB)
        {
            docs.Add(Fill(new DocumentBase(), row, isUserDB));
            // Depth-first: root A with children B (SortOrder 0) and C (1), and D under B, yields
            // A, B, D, C.
            foreach (DataRow child in childRows((int)row["ID"]))
                addTree(docs, child, isUserDB);
        }

        public static DocumentBaseCollection ListAllDocuments(bool isUserDB)
        {
            DocumentBaseCollection docs = new DocumentBaseCollection();
            // A flat list sorted by ID, without tree order.
            foreach (DataRow row in Database.Table("Document").Select("", "ID"))
                docs.Add(Fill(new DocumentBase(), row, isUserDB));
            return docs;
        }

        /// <summary>Children of a page ordered by SortOrder.</summary>
        public static DocumentBaseCollection ListChildren(int parentID, bool isUserDB)
        {
            DocumentBaseCollection docs = new DocumentBaseCollection();
            foreach (DataRow row in childRows(parentID))
                docs.Add(Fill(new DocumentBase(), row, isUserDB));
            return docs;
        }

        public static DocumentBaseCollection ListRelated(int documentID, bool isUserDB)
        {
            DocumentBaseCollection docs = new DocumentBaseCollection();
            foreach (DataRow rel in Database.Table("Related").Select("DocumentID = " + documentID))
            {
                // Links whose target page no longer exists are skipped.
                DataRow row = FindRow((int)rel["RelatedID"]);
                if (row != null)
                    docs.Add(Fill(new DocumentBase(), row, isUserDB));
            }
            return docs;
        }

        /// <summary>Adds a page as the last child of parentID; returns it with its new id.</summary>
        public static Document CreateDocument(string name, int parentID, int methodologyID, ContentType type, string summary, string content)
        {
            DataTable table = Database.Table("Document");
            // The new id is one past the highest id across all pages, whatever the methodology.
            int id = Database.NextID(table);
            DataRow[] siblings = childRows(parentID);
            DataRow row = table.NewRow();
            row["ID"] = id;
            row["MethodologyID"] = methodologyID;
            row["ParentID"] = parentID;
            // Siblings are sorted by SortOrder, so the last holds the highest: siblings 0, 1 and 4
            // give 5, and no siblings give 0.
            row["SortOrder"] = siblings.Length == 0 ? 0 : (int)siblings[siblings.Length - 1]["SortOrder"] + 1;
            row["Name"] = name;
            row["DocumentType"] = (int)type;
            row["Summary"] = summary;
            row["Content"] = content;
            row["ShortcutID"] = -1;
            // New pages start without a shortcut and editable.
            row["UserEditable"] = true;
            table.Rows.Add(row);
            // Saved at once; the returned Document is then read back from the new row.
            Database.Save();
            return new Document(id, true);
        }

        /// <summary>Writes Name, Summary, Content, ParentID, SortOrder, UserEditable of the page.</summary>
        public static void SaveDocument(Document doc)
        {
            // doc.ID must exist: FindRow returns null for an unknown id, and the next line then
            // throws NullReferenceException.
            DataRow row = FindRow(doc.ID);
            row["Name"] = doc.Name;
            row["Summary"] = doc.Summary;
            row["Content"] = doc.Content;
            row["ParentID"] = doc.ParentID;
            row["SortOrder"] = doc.SortOrder;
            row["UserEditable"] = doc.UserEditable;
            Database.Save();
        }

        /// <summary>Deletes the page, its children and their related rows.</summary>
        public static void DeleteDocument(int id)
        {
            // One save after the whole subtree is removed.
            deleteTree(id);
            Database.Save();
        }

        private static void deleteTree(int id)
        {
            // Children are removed first, so the deepest pages go before their parents.
            foreach (DataRow child in childRows(id))
                deleteTree((int)child["ID"]);
            // Links are removed in both directions so no Related row points at a deleted page.
            foreach (DataRow rel in Database.Table("Related").Select("DocumentID = " + id + " OR RelatedID = " + id))
                rel.Delete();
            DataRow row = FindRow(id);
            // The row may already be gone, so null is allowed.
            if (row != null)
                row.Delete();
        }

        public static Document CopyDocument(Document doc, DocumentBase parent, bool copyChildren, bool toUserDB, int methodologyID)
        {
            // Places the copy under parent, keeping the original name and type.
            return copy(doc, doc.Name, parent.ID, methodologyID, doc.DocumentType, copyChildren);
        }

        public static Document CopyDocument(Document doc, string newName, int methodologyID, ContentType type, bool copyChildren, bool toUserDB)
        {
            DataRow[] roots = Database.Table("Document").Select("ParentID = -1 AND MethodologyID = " + methodologyID);
            // Copies under the first root page of the target methodology; a methodology with no
            // root makes roots[0] throw IndexOutOfRangeException.
            return copy(doc, newName, (int)roots[0]["ID"], methodologyID, type, copyChildren);
        }

        /// <summary>
        /// Creates the copy under parentID with the page's image folder, then its children's
        /// copies below it when copyChildren.
        /// </summary>
        private static Document copy(Document doc, string name, int parentID, int methodologyID, ContentType type, bool copyChildren)
        {
            Document newDoc = CreateDocument(name, parentID, methodologyID, type, doc.Summary, doc.Content);
            // Images live in a Resources folder named after the page id, so the copy gets a folder
            // named after its new id; only top-level files are copied.
            string source = Path.Combine(Settings.UserHtmlResourcesPath, doc.ID.ToString());
            if (Directory.Exists(source))
                Settings.CopyFolder(source, Path.Combine(Settings.UserHtmlResourcesPath, newDoc.ID.ToString()), false);
            if (copyChildren)
            {
                // Children are read from the original page, in SortOrder order, and their copies
                // are placed under the new one.
                foreach (DataRow child in childRows(doc.ID))
                {
                    // The full page is loaded because the copy needs its Summary and Content.
                    Document childDoc = new Document((int)child["ID"], true);
                    copy(childDoc, childDoc.Name, newDoc.ID, methodologyID, childDoc.DocumentType, true);
                }
            }
            return newDoc;
        }

        /// <summary>Gzips every image once and marks the database compressed.</summary>
        public static void CompressBinaryContent()
        {
            // The info flag keeps images from being gzipped twice; a second call returns at once.
            if (Database.GetInfo("ImagesCompressed") == "true")
                return;
            foreach (DataRow row in Database.Table("DocumentImage").Rows)
            {
                MemoryStream output = new MemoryStream();
                GZipStream zip = new GZipStream(output, CompressionMode.Compress);
                byte[] plain = (byte[])row["ImageContent"];
                zip.Write(plain, 0, plain.Length);
                // Closing the GZipStream flushes the final block into output; ToArray before that
                // would return incomplete data.
                zip.Close();
                row["ImageContent"] = output.ToArray();
            }
            // The flag and the new bytes are saved together in one write.
            Database.SetInfo("ImagesCompressed", "true");
            Database.Save();
        }

        public static void DeleteTrialWelcomePages()
        {
            // Every page named exactly "Free Trial.htm", in any methodology, is removed with its
            // subtree, and there is one save at the end.
            foreach (DocumentBase doc in GetDocuments("Free Trial.htm", true))
                deleteTree(doc.ID);
            Database.Save();
        }

        public static void ToggleUserEditableFlagForAllDocuments(bool isEditable)
        {
            // Applies to all pages, core methodologies included.
            foreach (DataRow row in Database.Table("Document").Rows)
                row["UserEditable"] = isEditable;
            Database.Save();
        }

        internal static DataRow FindRow(int id)
        {
            // Rows.Find relies on ID being the table's primary key.
            return Database.Table("Document").Rows.Find(id);
        }

        internal static DocumentBase Fill(DocumentBase doc, DataRow row, bool isUserDB)
        {
            doc.ID = (int)row["ID"];
            doc.Name = (string)row["Name"];
            doc.MethodologyID = (int)row["MethodologyID"];
            doc.ParentID = (int)row["ParentID"];
            doc.SortOrder = (int)row["SortOrder"];
            // Stored as an int and cast to the enum; a value outside 0 to 4 is kept as it is,
            // without error.
            doc.DocumentType = (ContentType)(int)row["DocumentType"];
            doc.IsFromUserDB = isUserDB;
            return doc;
        }

        private static DataRow[] childRows(int parentID)
        {
            // Direct children only, sorted by SortOrder; the id is concatenated into the filter as
            // a number.
            return Database.Table("Document").Select("ParentID = " + parentID, "SortOrder");
        }
    }
}
