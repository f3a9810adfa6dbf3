/*
 * Narrows the base StudSelectionFilter to members whose location line direction is parallel to the
 * global Z axis.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Accepts framing members whose location line stands vertical.
    /// </summary>
    public class VerticalLocationLineSelectionFilter : StudSelectionFilter
    {
        public override bool AllowElement(Element element)
        {
            if (!base.AllowElement(element))
            {
                return false;
            }

            XYZ vector = element.GetVectorOfElementLocationLine();
            // An element without a location line direction gives null and is refused.
            return vector != null && VectorUtils.AreParallel(vector, XYZ.BasisZ);
        }
    }
}
