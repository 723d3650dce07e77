using System.Collections.Generic;

namespace Ixbeto.MPMM
{
    public class DocumentImage
    {
        public int ID;
        public string FileName;
        /// <summary>Plain bytes, whether or not the database stores them compressed.</summary>
        public byte[] ImageContent;
    }

    public class DocumentImageCollection : List<DocumentImage>
    {
    }

    public class DocumentImageController
    {
        public static DocumentImageCollection ListAll(bool isUserDB) { return new DocumentImageCollection(); }
        /// <summary>The src names of the img tags in the page's HTML.</summary>
        public static string[] ListNamesForDocument(DocumentBase doc) { return new string[0]; }
    }
}
