// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ReferenceArray, a list of references.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ReferenceArray : APIObject, IEnumerable
    {
        private readonly List<Reference> _items = new List<Reference>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Reference this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public Reference get_Item(int index) => _items[index];

        public void set_Item(int index, Reference value) => _items[index] = value;

        public void Append(Reference item) => _items.Add(item);

        public void Insert(Reference item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public ReferenceArrayIterator ForwardIterator() => new ReferenceArrayIterator(_items);
    }
}
