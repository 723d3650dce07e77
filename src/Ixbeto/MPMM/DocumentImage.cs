/*
 * Reads every stored image as plain bytes, gunzipping them when CompressBinaryContent has marked
 * the database compressed, and pulls out the image file names that a page's HTML refers to.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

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
        public static DocumentImageCollection ListAll(bool isUserDB)
        {
            // The flag is read once, so every row is treated the same way.
            bool compressed = Database.GetInfo("ImagesCompressed") == "true";
            DocumentImageCollection images = new DocumentImageCollection();
            foreach (DataRow row in Database.Table("DocumentImage").Rows)
            {
                DocumentImage img = new DocumentImage();
                img.ID = (int)row["ID"];
                img.FileName = (string)row["FileName"];
                img.ImageContent = (byte[])row["ImageContent"];
                if (compressed)
                {
                    MemoryStream plain = new MemoryStream();
                    GZipStream zip = new GZipStream(new MemoryStream(img.ImageContent), CompressionMode.Decompress);
                    // CopyTo reads the whole decompressed stream before the bytes are taken.
                    zip.CopyTo(plain);
                    zip.Close();
                    img.ImageContent = plain.ToArray();
                }
                images.Add(img);
            }
            return images;
        }

        /// <summary>The src names of the img tags in the page's HTML.</summary>
        public static string[] ListNamesForDocument(DocumentBase doc)
        {
            // Loads the full page, so an unknown id throws DocumentNotFoundException.
            string content = new Document(doc.ID, doc.IsFromUserDB).Content;
            // For <img alt="x" src='pics/a.png'>, group 1 is pics/a.png and GetFileName keeps
            // a.png; src must follow whitespace, and an unquoted value ends at whitespace or >.
            MatchCollection matches = Regex.Matches(content, "<img[^>]*\\ssrc\\s*=\\s*[\"']?([^\"'\\s>]+)", RegexOptions.IgnoreCase);
            string[] names = new string[matches.Count];
            for (int i = 0; i < matches.Count; i++)
                names[i] = Path.GetFileName(matches[i].Groups[1].Value);
            return names;
        }
    }
}
