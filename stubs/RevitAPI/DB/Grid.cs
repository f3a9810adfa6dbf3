// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Grid, a grid line.
namespace Autodesk.Revit.DB
{
    public class Grid : DatumPlane
    {
        public Grid(Document document)
            : base(document)
        {
        }

        public Curve Curve { get; set; }

        public bool IsCurved => Curve is Arc;

        public static Grid Create(Document document, Line line) =>
            new Grid(document) { Curve = line, Category = Category.GetCategory(document, BuiltInCategory.OST_Grids) };

        public static Grid Create(Document document, Arc arc) =>
            new Grid(document) { Curve = arc, Category = Category.GetCategory(document, BuiltInCategory.OST_Grids) };
    }
}
