// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CategoryNameMap, the subcategories of a category by name.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Holds subcategories by name; a missing name gives null, and a name already held is not
    /// inserted again.
    /// </summary>
    public class CategoryNameMap : APIObject, IEnumerable
    {
        private readonly Dictionary<string, Category> _items = new Dictionary<string, Category>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Category this[string key] => get_Item(key);

        public Category get_Item(string key) => _items.TryGetValue(key, out Category category) ? category : null;

        public bool Contains(string key) => _items.ContainsKey(key);

        public bool Insert(string key, Category item)
        {
            if (_items.ContainsKey(key))
                return false;
            _items.Add(key, item);
            return true;
        }

        public IEnumerator GetEnumerator() => _items.Values.GetEnumerator();
    }
}
