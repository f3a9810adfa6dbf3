/*
 * Accepts elements whose location-line direction is not parallel to the stored plane, as
 * IsVectorParallelToPlane judges it. References are always refused, so only whole elements can be
 * picked.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Geometry;
using EltaTo.CollectionExtensions;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class LocationLineNotParallelToPlane : ISelectionFilter
    {
        private readonly Plane _plane;

        public LocationLineNotParallelToPlane(Plane plane)
        {
            _plane = plane;
        }

        public bool AllowElement(Element elem)
        {
            return !_plane.IsVectorParallelToPlane(elem.GetVectorOfElementLocationLine());
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
