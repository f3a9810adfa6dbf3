/*
 * Applies LineTrimExtendOnZPlane to an element's location line against the boundary element's
 * location line, and writes the result back.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public class LineBasedElementsExtender
    {
        public bool TrimExtend(Element elementToExtend, Element extendBoundary, XYZ clickePointOnElementToExtendToRemainInTrimmedLine)
        {
            if (elementToExtend != null && extendBoundary != null)
            {
                var extendedLocation = new LineTrimExtendOnZPlane().TrimExtend(elementToExtend.GetLocationCurveLine(), extendBoundary.GetLocationCurveLine(), clickePointOnElementToExtendToRemainInTrimmedLine);
                if (extendedLocation != null)
                {
                    // The result is whatever SetLocationCurveCurve reports; null inputs or no
                    // computed line give false.
                    return elementToExtend.SetLocationCurveCurve(extendedLocation);
                }
            }

            return false;
        }
    }
}
