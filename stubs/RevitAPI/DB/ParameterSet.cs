// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ParameterSet, the parameters of an element.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ParameterSet : APIObject, IEnumerable
    {
        private readonly List<Parameter> _items = new List<Parameter>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Parameter item)
        {
            if (_items.Contains(item))
                return false;
            _items.Add(item);
            return true;
        }

        public bool Contains(Parameter item) => _items.Contains(item);

        public bool Erase(Parameter item) => _items.Remove(item);

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public ParameterSetIterator ForwardIterator() => new ParameterSetIterator(_items);
    }
}
