// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.EdgeArrayArrayIterator.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayArrayIterator : APIObject, IEnumerator
    {
        private readonly IList<EdgeArray> _items;
        private int _index = -1;

        internal EdgeArrayArrayIterator(IList<EdgeArray> items)
        {
            _items = items;
        }

        public object Current => _items[_index];

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
