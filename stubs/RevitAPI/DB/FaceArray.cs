// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FaceArray, the faces of a solid.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FaceArray : APIObject, IEnumerable
    {
        private readonly List<Face> _items = new List<Face>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Face this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public Face get_Item(int index) => _items[index];

        public void set_Item(int index, Face value) => _items[index] = value;

        public void Append(Face item) => _items.Add(item);

        public void Insert(Face item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public FaceArrayIterator ForwardIterator() => new FaceArrayIterator(_items);
    }
}
