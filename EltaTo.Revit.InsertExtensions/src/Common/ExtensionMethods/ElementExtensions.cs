/*
 * Returns the curve of an element whose Location is a LocationCurve, and null for any element
 * located by a point or with no location.
 */
using EltaTo.Geometry;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class ElementExtensions
    {
        public static Curve GetLocationCurve(this Autodesk.Revit.DB.Element element)
        {
            return ((element.Location as LocationCurve)?.Curve);
        }
    }
}
