// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.EdgeArrayArray, the edge loops of a face.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray : APIObject, IEnumerable
    {
        private readonly List<EdgeArray> _items = new List<EdgeArray>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public EdgeArray this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public EdgeArray get_Item(int index) => _items[index];

        public void set_Item(int index, EdgeArray value) => _items[index] = value;

        public void Append(EdgeArray item) => _items.Add(item);

        public void Insert(EdgeArray item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public EdgeArrayArrayIterator ForwardIterator() => new EdgeArrayArrayIterator(_items);
    }
}
