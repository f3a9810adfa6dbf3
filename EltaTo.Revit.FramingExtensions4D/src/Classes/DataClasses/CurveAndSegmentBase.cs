using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A curve of a frame's outline as the nogging steps see it, with the element it was taken
    /// from (null when it comes from the segment alone).
    /// </summary>
    public abstract class CurveAndSegmentBase
    {
        protected CurveAndSegmentBase(Curve curve, Element elementUsedToGenerateCurve)
        {
            C = curve;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
        }

        public Curve C { get; set; }

        public Element ElementUsedToGenerateCurve { get; set; }
    }
}
