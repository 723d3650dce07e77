using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Page editing for the main content view, and the rule that pages of core methodologies and
    /// pages not UserEditable are never changed.
    /// </summary>
    public class ContentController
    {
        private static ContentManagerEx _view;
        private static PageInfoEmbossedPanel _summary;

        public static void Init(ContentManagerEx view, PageInfoEmbossedPanel summary, RelatedContentEmbossedPanel related)
        {
            _view = view;
            _summary = summary;
            _view.DocumentChanged += new DocumentChangedEventHandler(view_DocumentChanged);
        }

        private static void view_DocumentChanged(DocumentChangedEventArgs e)
        {
            _summary.LoadContent(e.Document);
        }

        public static bool IsChangeable(DocumentBase doc)
        {
            return !MethodologyController.GetMethodology(doc.MethodologyID, true).IsCore && DocumentController.GetDocument(doc.ID).UserEditable;
        }

        /// <summary>
        /// Tells the user and returns true when the page may not be changed.
        /// </summary>
        public static bool Refuse(DocumentBase doc)
        {
            if (IsChangeable(doc))
                return false;
            MessageBox.Show("The page \"" + doc.Name + "\" belongs to MPMM's own content and cannot be changed.", "MPMM", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        /// <summary>
        /// The instance on screen (which the page history holds too) when the page is loaded, so
        /// changes made through it reach every holder; else a fresh copy.
        /// </summary>
        public static Document GetDocument(int id)
        {
            if (_view.LoadedDoc != null && _view.LoadedDoc.ID == id)
                return _view.LoadedDoc;
            return DocumentController.GetDocument(id);
        }

        public static void SaveDocument(Document doc)
        {
            DocumentController.SaveDocument(doc);
            if (doc == _view.LoadedDoc && !_view.IsEditing)
                _view.LoadContent(doc);
        }

        public static string PageFolder(DocumentBase doc)
        {
            return Path.Combine(Settings.UserHtmlResourcesPath, doc.ID.ToString());
        }

        public static void DoEdit(int documentID)
        {
            Document doc = GetDocument(documentID);
            if (Refuse(doc))
                return;
            if (Settings.UseOfficeEditors && Utilities.IsMSWordInstalled())
            {
                string path = Path.Combine(Settings.MPMMTempFilePath, doc.ID + ".htm");
                File.WriteAllText(path, doc.Content);
                Process.Start("winword", "\"" + path + "\"");
            }
            else
                _view.BeginEdit(doc);
        }

        public static void CheckCurrentDocumentForChanges()
        {
            if (_view.HasChanges && MessageBox.Show("Save the changes to \"" + _view.LoadedDoc.Name + "\"?", "MPMM", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                _view.SaveEdit();
        }

        public static void DoCloseDownTasks()
        {
            if (_view.IsEditing)
                _view.CancelEdit();
        }
    }
}
