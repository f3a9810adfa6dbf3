using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// An element's category tested against built-in categories, and a category's name as the
    /// document shows it.
    /// </summary>
    public static class CategoryUtils
    {
        public static bool IsElementOfCategory(this Element element, BuiltInCategory builtInCategory)
        {
            return element?.Category != null && element.Category.Id.Value == (long)builtInCategory;
        }

        public static bool IsElementOfCategory(this Element element, IEnumerable<BuiltInCategory> builtInCategories)
        {
            return builtInCategories != null && builtInCategories.Any(element.IsElementOfCategory);
        }

        /// <summary>
        /// The element is of one of the categories given.
        /// </summary>
        public static bool IsElementOfCategory(this Element element, params BuiltInCategory[] builtInCategories)
        {
            return element.IsElementOfCategory((IEnumerable<BuiltInCategory>)builtInCategories);
        }

        /// <summary>
        /// Whether the category, given by the value of its id, is one of the built-in categories.
        /// </summary>
        public static bool IsCategoryOneOf(long categoryId, IEnumerable<BuiltInCategory> builtInCategories)
        {
            return builtInCategories != null && builtInCategories.Any(x => (long)x == categoryId);
        }

        /// <summary>
        /// The built-in category of the category; INVALID for none.
        /// </summary>
        public static BuiltInCategory GetBuiltInCategory(this Category category)
        {
            return category == null ? BuiltInCategory.INVALID : Category.GetBuiltInCategory(category.Id);
        }

        /// <summary>
        /// The name the document gives the category, or the host's label for it when the
        /// document has no such category; empty for INVALID.
        /// </summary>
        public static string GetLabelForBuiltinCategory(Document document, BuiltInCategory builtInCategory)
        {
            if (builtInCategory == BuiltInCategory.INVALID)
                return string.Empty;
            var category = document == null ? null : Category.GetCategory(document, builtInCategory);
            return category?.Name ?? LabelUtils.GetLabelFor(builtInCategory);
        }

        /// <summary>
        /// The element is there and still in its document.
        /// </summary>
        public static bool IsValidElement(Element element)
        {
            return element != null && element.IsValidObject;
        }
    }
}
