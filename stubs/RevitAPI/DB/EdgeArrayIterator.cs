// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.EdgeArrayIterator.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayIterator : APIObject, IEnumerator
    {
        private readonly IList<Edge> _items;
        private int _index = -1;

        internal EdgeArrayIterator(IList<Edge> items)
        {
            _items = items;
        }

        public object Current => _items[_index];

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
