// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CategorySet, a set of categories.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps each category once, in insertion order; Erase gives 1 when the category was held, else
    /// 0.
    /// </summary>
    public class CategorySet : APIObject, IEnumerable
    {
        private readonly List<Category> _items = new List<Category>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Category item)
        {
            if (_items.Contains(item))
                return false;
            _items.Add(item);
            return true;
        }

        public bool Contains(Category item) => _items.Contains(item);

        public int Erase(Category item) => _items.Remove(item) ? 1 : 0;

        public void Clear() => _items.Clear();

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
