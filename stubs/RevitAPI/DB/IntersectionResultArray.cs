// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.IntersectionResultArray.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class IntersectionResultArray : APIObject, IEnumerable
    {
        private readonly List<IntersectionResult> _items = new List<IntersectionResult>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public IntersectionResult this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public IntersectionResult get_Item(int index) => _items[index];

        public void Append(IntersectionResult item) => _items.Add(item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public IntersectionResultArrayIterator ForwardIterator() => new IntersectionResultArrayIterator(_items);
    }
}
