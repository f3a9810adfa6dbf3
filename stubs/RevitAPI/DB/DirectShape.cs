// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DirectShape, an element of a category that shows the geometry it is given.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
        public DirectShape(Document document)
            : base(document)
        {
        }

        public static DirectShape CreateElement(Document document, ElementId categoryId) =>
            new DirectShape(document) { Category = Category.GetCategory(document, categoryId) };

        public void SetShape(IList<GeometryObject> shape) => Geometry = new GeometryElement(shape);
    }
}
