using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Extensions
{
    public static class LineExtensions
    {
        /// <summary>
        /// The same line moved so that its origin (the start of a bound line) lies at the point.
        /// </summary>
        public static Line MoveTo(this Line line, XYZ point)
        {
            var offset = point - (line.IsBound ? line.GetEndPoint(0) : line.Origin);
            return (Line)line.CreateTransformed(Transform.CreateTranslation(offset));
        }
    }
}
