// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ParameterSetIterator.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ParameterSetIterator : APIObject, IEnumerator
    {
        private readonly IList<Parameter> _items;
        private int _index = -1;

        internal ParameterSetIterator(IList<Parameter> items)
        {
            _items = items;
        }

        public object Current => _items[_index];

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
