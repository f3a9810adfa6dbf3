// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementSet, a set of elements.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementSet : APIObject, IEnumerable
    {
        private readonly List<Element> _items = new List<Element>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Element item)
        {
            if (_items.Contains(item))
                return false;
            _items.Add(item);
            return true;
        }

        public bool Contains(Element item) => _items.Contains(item);

        public int Erase(Element item) => _items.Remove(item) ? 1 : 0;

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
