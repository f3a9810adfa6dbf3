/*
 * Picks family instances whose location line runs in a direction not parallel to any of the given
 * vectors.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class LocationLineNonParallelToVectorsFilter : ISelectionFilter
    {
        private readonly XYZ[] _vectors;

        public LocationLineNonParallelToVectorsFilter(params XYZ[] vectors)
        {
            _vectors = vectors;
        }

        public bool AllowElement(Element element)
        {
            // Elements that are not family instances, or have no location line vector, are
            // rejected.
            if (element is FamilyInstance fi)
            {
                var vector = fi.GetVectorOfElementLocationLine();

                if (vector != null)
                {
                    // With no vectors given the loop is empty, and every instance with a line
                    // vector passes.
                    foreach (var v in _vectors)
                    {
                        if (vector.AreParallel(v))
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
