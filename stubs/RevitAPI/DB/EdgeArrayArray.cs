// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.EdgeArrayArray, a list of EdgeArray objects.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray : APIObject, IEnumerable
    {
        private readonly List<EdgeArray> _items = new List<EdgeArray>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public EdgeArray get_Item(int index) => _items[index];

        public void Append(EdgeArray item) => _items.Add(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public EdgeArrayArrayIterator ForwardIterator() => new EdgeArrayArrayIterator(_items);
    }
}
