/*
 * Delegates and immutable event arguments carry a selected page, a changed document or a tab
 * choice, and an exception marks an unknown page id. Each argument object keeps what its
 * constructor received and exposes it read-only.
 */
using System;

namespace Ixbeto.MPMM
{
    /// <summary>
    /// Handlers receive only the arguments, with no sender.
    /// </summary>
    public delegate void ContentSelectedEventHandler(ContentSelectedEventArgs e);
    public delegate void DocumentChangedEventHandler(DocumentChangedEventArgs e);
    public delegate void TabSelectedEventHandler(TabSelectedEventArgs e);

    public class ContentSelectedEventArgs : EventArgs
    {
        private DocumentBase _content;

        public ContentSelectedEventArgs(DocumentBase content)
        {
            _content = content;
        }

        public DocumentBase Content
        {
            get { return _content; }
        }
    }

    public class DocumentChangedEventArgs : EventArgs
    {
        private Document _document;

        public DocumentChangedEventArgs(Document document)
        {
            _document = document;
        }

        public Document Document
        {
            get { return _document; }
        }
    }

    /// <summary>
    /// DocumentID -999 marks a tab with no page; TabID -1 leaves the tab selection as it is.
    /// </summary>
    public class TabSelectedEventArgs : EventArgs
    {
        private int _documentID;
        private int _tabID;

        /// <summary>
        /// Values are stored as given; the -999 and -1 markers are not checked here.
        /// </summary>
        public TabSelectedEventArgs(int documentID, int tabID)
        {
            _documentID = documentID;
            _tabID = tabID;
        }

        public int DocumentID
        {
            get { return _documentID; }
        }

        public int TabID
        {
            get { return _tabID; }
        }
    }

    public class DocumentNotFoundException : Exception
    {
        /// <summary>
        /// The message carries the id, for example "Document 42 was not found."
        /// </summary>
        public DocumentNotFoundException(int id) : base("Document " + id + " was not found.")
        {
        }
    }
}
