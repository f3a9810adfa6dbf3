// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveArrArrayIterator.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArrArrayIterator : APIObject, IEnumerator
    {
        private readonly IList<CurveArray> _items;
        private int _index = -1;

        internal CurveArrArrayIterator(IList<CurveArray> items)
        {
            _items = items;
        }

        public object Current => _items[_index];

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
