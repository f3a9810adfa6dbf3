// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FaceArray, a list of Face objects.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FaceArray : APIObject, IEnumerable
    {
        private readonly List<Face> _items = new List<Face>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public Face get_Item(int index) => _items[index];

        public void Append(Face item) => _items.Add(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public FaceArrayIterator ForwardIterator() => new FaceArrayIterator(_items);
    }
}
