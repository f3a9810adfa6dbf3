// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Categories, the categories of a document, made as they are asked for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Makes each category on its first request by id, named after the enum member without "OST_"
    /// and typed Annotation or Model by that name.
    /// </summary>
    public class Categories : APIObject, IEnumerable
    {
        private readonly Dictionary<BuiltInCategory, Category> _items = new Dictionary<BuiltInCategory, Category>();

        private static long _lastSubcategoryId = 900000000;

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Category this[BuiltInCategory categoryId] => get_Item(categoryId);

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Category this[string name] => get_Item(name);

        public Category get_Item(BuiltInCategory categoryId)
        {
            if (categoryId == BuiltInCategory.INVALID)
                return null;
            if (!_items.TryGetValue(categoryId, out Category category))
            {
                string name = categoryId.ToString();
                if (name.StartsWith("OST_", StringComparison.Ordinal))
                    name = name.Substring(4);
                CategoryType type = name.EndsWith("Tags", StringComparison.Ordinal) || name == "Dimensions" || name == "TextNotes"
                    ? CategoryType.Annotation
                    : CategoryType.Model;
                category = new Category(categoryId, name, type);
                _items[categoryId] = category;
            }

            return category;
        }

        public Category get_Item(string name)
        {
            // Only categories already made by a request by id are found by name here, unlike
            // Revit, where any category of the document can be found by name.
            foreach (Category category in _items.Values)
                if (category.Name == name)
                    return category;
            return null;
        }

        public bool Contains(string name) => get_Item(name) != null;

        /// <summary>Adds a subcategory of that name to the category; a name the category has already is refused.</summary>
        public Category NewSubcategory(Category parentCategory, string name)
        {
            if (parentCategory == null || string.IsNullOrEmpty(name) || parentCategory.SubCategories.Contains(name))
                throw new Exceptions.ArgumentException("The subcategory cannot be made: no parent, no name or a name in use.");
            var subcategory = new Category(parentCategory, new ElementId(++_lastSubcategoryId), name);
            parentCategory.SubCategories.Insert(name, subcategory);
            return subcategory;
        }

        public IEnumerator GetEnumerator() => _items.Values.GetEnumerator();
    }
}
