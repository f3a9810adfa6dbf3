// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.IntersectionResultArrayIterator.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class IntersectionResultArrayIterator : APIObject, IEnumerator
    {
        private readonly IList<IntersectionResult> _items;
        private int _index = -1;

        internal IntersectionResultArrayIterator(IList<IntersectionResult> items)
        {
            _items = items;
        }

        public object Current => _items[_index];

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
