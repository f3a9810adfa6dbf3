/*
 * Builds framing elements in memory for the tests: a FamilyInstance with a straight location line,
 * its category, and a bounding box. The box is 0.5 ft wide across the line in plan and reaches 1
 * ft down from start.Z, so the location line lies on the top. LineOf and Host read back the line
 * and wrap an element as an ElementHost.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Model.Base;

namespace Program.Tests.InsertExtensions
{
    /// <summary>
    /// Beams in memory: 0.5 ft wide, 1 ft deep, their location lines along their top.
    /// </summary>
    internal static class FramingModel
    {
        public static Element Beam(Document doc, XYZ start, XYZ end, BuiltInCategory category = BuiltInCategory.OST_StructuralFraming)
        {
            // Half the width, across the line in plan. For a beam along X, Z×X = +Y, so across =
            // (0,0.25,0). For a vertical line the cross product is zero.
            XYZ across = XYZ.BasisZ.CrossProduct((end - start).Normalize()) * 0.25;
            XYZ[] corners = { start + across, start - across, end + across, end - across };
            // Depth is taken from start.Z alone: the box runs from start.Z-1 to start.Z.
            var min = new XYZ(System.Linq.Enumerable.Min(corners, p => p.X), System.Linq.Enumerable.Min(corners, p => p.Y), start.Z - 1);
            var max = new XYZ(System.Linq.Enumerable.Max(corners, p => p.X), System.Linq.Enumerable.Max(corners, p => p.Y), start.Z);
            return new FamilyInstance(doc)
            {
                Category = Category.GetCategory(doc, category),
                Location = new LocationCurve(Line.CreateBound(start, end)),
                BoundingBox = new BoundingBoxXYZ { Min = min, Max = max },
            };
        }

        public static Line LineOf(Element element) => (Line)((LocationCurve)element.Location).Curve;

        public static ElementHost Host(Element element) => ElementHost.GetObjectHost(element);
    }
}
