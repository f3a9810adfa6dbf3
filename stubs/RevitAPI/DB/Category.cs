// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Category, a category of elements (walls, framing, tags, ...).
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A category built from a built-in id takes that id as its element id; a subcategory takes its
    /// parent's type and an id of its own.
    /// </summary>
    public class Category : APIObject
    {
        public Category(BuiltInCategory builtInCategory, string name, CategoryType categoryType)
        {
            BuiltInCategory = builtInCategory;
            Id = new ElementId(builtInCategory);
            Name = name;
            CategoryType = categoryType;
        }

        /// <summary>A subcategory of the parent, made by Categories.NewSubcategory, with an id of its own.</summary>
        internal Category(Category parent, ElementId id, string name)
        {
            BuiltInCategory = BuiltInCategory.INVALID;
            Id = id;
            Name = name;
            CategoryType = parent.CategoryType;
            Parent = parent;
        }

        public ElementId Id { get; }

        public string Name { get; set; }

        public BuiltInCategory BuiltInCategory { get; }

        public CategoryType CategoryType { get; }

        public Category Parent { get; set; }

        public bool IsAnnotationCategory => CategoryType == CategoryType.Annotation;

        public bool IsModelElementCategory => CategoryType == CategoryType.Model;

        public bool IsAnalyticalCategory => CategoryType == CategoryType.AnalyticalModel;

        /// <summary>The categories of tags are the annotation categories named "...Tags".</summary>
        public bool IsTagCategory => BuiltInCategory.ToString().EndsWith("Tags");

        public Material Material { get; set; }

        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();

        public static Category GetCategory(Document document, BuiltInCategory categoryId) => document.Settings.Categories.get_Item(categoryId);

        public static Category GetCategory(Document document, ElementId categoryId) =>
            categoryId == null || categoryId == ElementId.InvalidElementId ? null : document.Settings.Categories.get_Item((BuiltInCategory)categoryId.Value);

        public static BuiltInCategory GetBuiltInCategory(ElementId categoryId) => (BuiltInCategory)categoryId.Value;
    }
}
