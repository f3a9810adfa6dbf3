using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport.Service
{
    public partial class VerticalSupportPickElementRecalculateOffset
    {
        private readonly WallFramingManager _frameManager;
        private readonly AdditionalVerticalAdditionalStudCreateData _data;

        public VerticalSupportPickElementRecalculateOffset(WallFramingManager frameManager, AdditionalVerticalAdditionalStudCreateData data)
        {
            _frameManager = frameManager;
            _data = data;
        }

        /// <summary>
        /// Asks for a line based framing member; the offset is the distance of its middle from the
        /// point the support stud is measured from, in the direction it is measured. False when
        /// the pick is cancelled or that point is not known.
        /// </summary>
        public bool SelectElementRecalculateOffset(out double offset)
        {
            offset = 0;
            var origin = _data == null || _frameManager == null ? null : new VerticalSupportUtility(_data, _frameManager).GetOriginPoint();
            if (origin == null)
            {
                return false;
            }

            var uiDoc = new UIDocument(_frameManager.FrameHost.Document);
            var picked = uiDoc.PromptUserToSelectInModel(ObjectType.Element, new LineBasedStrFramingFilter(),
                FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement", "Select a line based element"));
            var curve = (picked?.Location as LocationCurve)?.Curve;
            if (curve == null)
            {
                return false;
            }

            var leftToRight = _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight;
            var direction = _data.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromEnd ? leftToRight.Negate() : leftToRight;
            offset = (curve.Evaluate(0.5, true) - origin).DotProduct(direction);
            return true;
        }
    }
}
