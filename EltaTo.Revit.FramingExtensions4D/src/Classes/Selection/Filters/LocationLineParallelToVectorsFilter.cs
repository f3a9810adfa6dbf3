/*
 * Accepts family instances whose location-line direction is parallel to at least one of the
 * vectors given at construction. Every reference is refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.CollectionExtensions;
using EltaTo.Geometry;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class LocationLineParallelToVectorsFilter : ISelectionFilter
    {
        private readonly XYZ[] _vectors;

        public LocationLineParallelToVectorsFilter(params XYZ[] vectors)
        {
            _vectors = vectors;
        }

        public bool AllowElement(Element element)
        {
            // A null element, an element that is not a family instance, and an instance with no
            // location-line vector all fall through to false.
            if (element != null && element is FamilyInstance)
            {
                var instance = element as FamilyInstance;
                var vector = instance.GetVectorOfElementLocationLine();

                if (vector != null)
                {
                    // Returns at the first match. For example, with XYZ.BasisX and XYZ.BasisY
                    // given, a beam running along X passes on the first vector. An empty vector
                    // list accepts nothing.
                    foreach (var vect in _vectors)
                    {
                        if (VectorUtils.AreParallel(vector, vect))
                        {
                            return true;
                        }
                    }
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
