/*
 * Lets every element through and decides on the picked face instead. The reference is resolved to
 * a face in the stored document, and it passes only if that face exists and its normal matches the
 * stored direction.
 */
using EltaTo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
    /// <summary>
    /// only select any face whose normal is in the given direction (either side)
    /// </summary>
    public class LocationLineBasedElementFaceByDirection : ISelectionFilter
    {
        private readonly XYZ _directionAnySide;
        private Document _doc;

        public LocationLineBasedElementFaceByDirection(Document doc, XYZ directionAnySide)
        {
            _doc = doc;
            _directionAnySide = directionAnySide;
        }

        public bool AllowElement(Element elem)
        {
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            var r = GetFaceFromReference(reference);
            // For example, with direction (0,0,1) a face with normal up and a face with normal
            // down both pass, while a side face does not. A reference that resolves to no face
            // gives false.
            return r != null && FaceUtils.GetNormal(r).IsVectorsEqualAnySide(_directionAnySide);
        }

        public FaceAndTransfom GetFaceFromReference(Reference r) => FaceUtils.GetFaceFromReference(r, _doc);
    }
}
