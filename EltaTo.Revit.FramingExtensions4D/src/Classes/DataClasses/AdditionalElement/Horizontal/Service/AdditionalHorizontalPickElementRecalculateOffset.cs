using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Service
{
    /// <summary>
    /// Lets the user pick a line based framing member and moves the horizontal additional
    /// elements to their offset from it: their distance from the member they are measured from is
    /// set so that they stand the offset from the selected element above its lowest end.
    /// </summary>
    public class AdditionalHorizontalPickElementRecalculateOffset
    {
        private readonly FrameVectors _frameV;
        private readonly AdditionalElementCreateData _data;
        private readonly UIDocument _uiDoc;
        private readonly TotalFrame _frame;

        public AdditionalHorizontalPickElementRecalculateOffset(FrameVectors frameV, AdditionalElementCreateData data, UIDocument uiDoc, TotalFrame frame)
        {
            _frameV = frameV;
            _data = data;
            _uiDoc = uiDoc;
            _frame = frame;
        }

        /// <summary>
        /// A cancelled pick, or a member the height is not measured from, changes nothing.
        /// </summary>
        public void SelectElementRecalculateOffset()
        {
            if (_data == null || _frameV == null)
            {
                return;
            }

            var picked = _uiDoc.PromptUserToSelectInModel(ObjectType.Element, new LineBasedStrFramingFilter(),
                FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement", "Select a line based element"));
            var curve = (picked?.Location as LocationCurve)?.Curve;
            var basePoint = AdditionalHorizontalLongNoggingsCreator.GetMeasureBasePoint(out _, _data, _frameV.BottomToTop, _frame);
            if (curve == null || basePoint == null)
            {
                return;
            }

            var lowest = new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) }.OrderBy(x => x.DotProduct(_frameV.BottomToTop)).First();
            _data.DistanceFromMeasureSegment = (lowest - basePoint).DotProduct(_frameV.BottomToTop) + _data.OffsetFromSelectedElement;
        }
    }
}
