// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveArrayIterator.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArrayIterator : APIObject, IEnumerator
    {
        private readonly IList<Curve> _items;
        private int _index = -1;

        internal CurveArrayIterator(IList<Curve> items)
        {
            _items = items;
        }

        public object Current => _items[_index];

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
