// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveArray, a list of curves.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArray : APIObject, IEnumerable
    {
        private readonly List<Curve> _items = new List<Curve>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Curve this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public Curve get_Item(int index) => _items[index];

        public void set_Item(int index, Curve value) => _items[index] = value;

        public void Append(Curve item) => _items.Add(item);

        public void Insert(Curve item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public CurveArrayIterator ForwardIterator() => new CurveArrayIterator(_items);
    }
}
