using System.Collections.Generic;
using System.Data;

namespace Ixbeto.MPMM
{
    /// <summary>
    /// The light form of a page that trees and lists carry.
    /// </summary>
    public class DocumentBase
    {
        public int ID;
        public string Name;
        public int MethodologyID;
        public int ParentID;
        public int SortOrder;
        public ContentType DocumentType;
        public bool IsFromUserDB;
    }

    public class DocumentBaseCollection : List<DocumentBase>
    {
    }

    /// <summary>
    /// A whole page: summary, HTML content, shortcut and editability on top of DocumentBase.
    /// </summary>
    public class Document : DocumentBase
    {
        public string Summary;
        public string Content;
        public int ShortcutID = -1;
        public bool UserEditable;

        internal Document()
        {
        }

        /// <summary>
        /// Loads the page; throws DocumentNotFoundException for an unknown id.
        /// </summary>
        public Document(int id, bool isFromUserDB)
        {
            DataRow row = DocumentController.FindRow(id);
            if (row == null)
                throw new DocumentNotFoundException(id);
            DocumentController.Fill(this, row, isFromUserDB);
            Summary = System.Convert.ToString(row["Summary"]);
            Content = System.Convert.ToString(row["Content"]);
            ShortcutID = (int)row["ShortcutID"];
            UserEditable = (bool)row["UserEditable"];
        }

        public override string ToString()
        {
            return string.Format("ID {0}, Name {1}, Methodology {2}, Type {3}", ID, Name, MethodologyID, DocumentType);
        }
    }
}
