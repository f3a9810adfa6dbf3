// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ReferenceArrayIterator.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ReferenceArrayIterator : APIObject, IEnumerator
    {
        private readonly IList<Reference> _items;
        private int _index = -1;

        internal ReferenceArrayIterator(IList<Reference> items)
        {
            _items = items;
        }

        public object Current => _items[_index];

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
