/*
 * Lists every page of a methodology in the base form's page list, sorted by name under the current
 * culture while ignoring case.
 */
using System;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// The methodology's pages in alphabetical order; the chosen one becomes Document.
    /// </summary>
    public class MethodologyIndex : PageListForm
    {
        public MethodologyIndex(Methodology methodology)
        {
            this.Text = "Document Index - " + methodology.Name;
            DocumentBaseCollection pages = DocumentController.ListDocuments(methodology.ID, true);
            // The sort runs before ShowPages, so the list appears in this order.
            pages.Sort(new Comparison<DocumentBase>(compareNames));
            ShowPages(pages);
        }

        private static int compareNames(DocumentBase a, DocumentBase b)
        {
            return string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
