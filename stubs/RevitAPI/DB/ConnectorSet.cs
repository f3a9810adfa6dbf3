// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ConnectorSet, a set of connectors.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps each connector once, in insertion order.
    /// </summary>
    public class ConnectorSet : APIObject, IEnumerable
    {
        private readonly List<Connector> _items = new List<Connector>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Connector item)
        {
            if (_items.Contains(item))
                return false;
            _items.Add(item);
            return true;
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
