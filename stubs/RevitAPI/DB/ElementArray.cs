// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementArray, a list of elements.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementArray : APIObject, IEnumerable
    {
        private readonly List<Element> _items = new List<Element>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Element this[int index] => _items[index];

        public Element get_Item(int index) => _items[index];

        public void Append(Element item) => _items.Add(item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
