// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DefinitionBindingMapIterator, a walk over the parameter
// definitions bound in a document with their bindings.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DefinitionBindingMapIterator : APIObject
    {
        private readonly List<KeyValuePair<Definition, ElementBinding>> _items;
        private int _index = -1;

        internal DefinitionBindingMapIterator(IEnumerable<KeyValuePair<Definition, ElementBinding>> items)
        {
            _items = new List<KeyValuePair<Definition, ElementBinding>>(items);
        }

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;

        public Definition Key => _items[_index].Key;

        public object Current => _items[_index].Value;
    }
}
