// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveLoopIterator.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveLoopIterator : APIObject, IEnumerator<Curve>
    {
        private readonly IList<Curve> _items;
        private int _index = -1;

        internal CurveLoopIterator(IList<Curve> items)
        {
            _items = items;
        }

        public Curve Current => _items[_index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
