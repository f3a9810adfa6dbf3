// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Category, a category of elements (walls, framing, tags, ...).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Category : APIObject
    {
        public Category(BuiltInCategory builtInCategory, string name, CategoryType categoryType)
        {
            BuiltInCategory = builtInCategory;
            Id = new ElementId(builtInCategory);
            Name = name;
            CategoryType = categoryType;
        }

        public ElementId Id { get; }

        public string Name { get; set; }

        public BuiltInCategory BuiltInCategory { get; }

        public CategoryType CategoryType { get; }

        public Category Parent { get; set; }

        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();

        public bool IsAnnotationCategory => CategoryType == CategoryType.Annotation;

        public bool IsModelElementCategory => CategoryType == CategoryType.Model;

        public bool IsAnalyticalCategory => CategoryType == CategoryType.AnalyticalModel;

        public bool AllowsBoundParameters { get; set; } = true;

        public bool IsTagCategory => BuiltInCategory.ToString().EndsWith("Tags");

        public bool CanAddSubcategory => true;

        public Material Material { get; set; }

        public Color LineColor { get; set; } = new Color(0, 0, 0);

        public static Category GetCategory(Document document, BuiltInCategory categoryId) => document.Settings.Categories.get_Item(categoryId);

        public static Category GetCategory(Document document, ElementId categoryId) =>
            categoryId == null || categoryId == ElementId.InvalidElementId ? null : document.Settings.Categories.get_Item((BuiltInCategory)categoryId.Value);

        public static bool IsBuiltInCategory(ElementId categoryId) => categoryId != null && categoryId.Value < -1;

        public static BuiltInCategory GetBuiltInCategory(ElementId categoryId) => (BuiltInCategory)categoryId.Value;

        public bool get_Visible(View view) => view == null || !view.HiddenCategories.Contains(Id);

        public void set_Visible(View view, bool visible)
        {
            if (visible) view.HiddenCategories.Remove(Id);
            else view.HiddenCategories.Add(Id);
        }
    }
}
