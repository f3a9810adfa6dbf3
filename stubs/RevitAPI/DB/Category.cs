// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Category, a category of elements.
namespace Autodesk.Revit.DB
{
    public class Category : APIObject
    {
        public Category(BuiltInCategory builtInCategory, string name, CategoryType categoryType)
        {
            Id = new ElementId(builtInCategory);
            BuiltInCategory = builtInCategory;
            Name = name;
            CategoryType = categoryType;
        }

        public ElementId Id { get; }

        public BuiltInCategory BuiltInCategory { get; }

        public string Name { get; }

        public CategoryType CategoryType { get; }
    }
}
