// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DocumentSet, the documents open in the application.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DocumentSet : APIObject, IEnumerable
    {
        private readonly List<Document> _items = new List<Document>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Document item)
        {
            if (_items.Contains(item))
                return false;
            _items.Add(item);
            return true;
        }

        public bool Contains(Document item) => _items.Contains(item);

        public bool Erase(Document item) => _items.Remove(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
