// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveArrArray, a list of curve lists.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArrArray : APIObject, IEnumerable
    {
        private readonly List<CurveArray> _items = new List<CurveArray>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public CurveArray this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public CurveArray get_Item(int index) => _items[index];

        public void set_Item(int index, CurveArray value) => _items[index] = value;

        public void Append(CurveArray item) => _items.Add(item);

        public void Insert(CurveArray item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public CurveArrArrayIterator ForwardIterator() => new CurveArrArrayIterator(_items);
    }
}
