using System.Collections.Generic;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Back and forward history of the pages loaded.
    /// </summary>
    public class PageController
    {
        private List<Document> _history = new List<Document>();
        private int _position = -1;

        public Document CurrentDocument
        {
            get { return _position < 0 ? null : _history[_position]; }
        }

        public bool CanGoBack
        {
            get { return _position > 0; }
        }

        public bool CanGoForward
        {
            get { return _position < _history.Count - 1; }
        }

        /// <summary>
        /// Drops the forward entries and appends the page, unless it is the current one.
        /// </summary>
        public void SetCurrent(Document doc)
        {
            if (CurrentDocument != null && CurrentDocument.ID == doc.ID)
                return;
            _history.RemoveRange(_position + 1, _history.Count - _position - 1);
            _history.Add(doc);
            _position = _history.Count - 1;
        }

        public Document Back()
        {
            _position--;
            return CurrentDocument;
        }

        public Document Forward()
        {
            _position++;
            return CurrentDocument;
        }

        /// <summary>
        /// Drops every entry of the page; the position moves back over the entries removed before it.
        /// </summary>
        public void RemoveDocument(DocumentBase doc)
        {
            for (int i = _history.Count - 1; i >= 0; i--)
            {
                if (_history[i].ID == doc.ID)
                {
                    _history.RemoveAt(i);
                    if (i <= _position)
                        _position--;
                }
            }
            if (_position < 0 && _history.Count > 0)
                _position = 0;
        }
    }
}
