// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.EdgeArray, a list of edges.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArray : APIObject, IEnumerable
    {
        private readonly List<Edge> _items = new List<Edge>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Edge this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public Edge get_Item(int index) => _items[index];

        public void set_Item(int index, Edge value) => _items[index] = value;

        public void Append(Edge item) => _items.Add(item);

        public void Insert(Edge item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public EdgeArrayIterator ForwardIterator() => new EdgeArrayIterator(_items);
    }
}
