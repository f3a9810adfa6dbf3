// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CategoryNameMap, categories by name.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CategoryNameMap : APIObject, IEnumerable
    {
        private readonly Dictionary<string, Category> _items = new Dictionary<string, Category>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Contains(string key) => _items.ContainsKey(key);

        public Category get_Item(string key) => _items.TryGetValue(key, out Category category) ? category : null;

        public void Insert(string key, Category item) => _items[key] = item;

        public IEnumerator GetEnumerator() => _items.Values.GetEnumerator();
    }
}
