// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.EdgeArray, a list of Edge objects.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArray : APIObject, IEnumerable
    {
        private readonly List<Edge> _items = new List<Edge>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public Edge get_Item(int index) => _items[index];

        public void Append(Edge item) => _items.Add(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public EdgeArrayIterator ForwardIterator() => new EdgeArrayIterator(_items);
    }
}
