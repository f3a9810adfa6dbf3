using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    public static class HorizontalAdditionalNoggingCustomUpdater
    {
        /// <summary>
        /// Updates just one group of additional horizontal elements of the frame, against the
        /// frame's openings, rather than the whole frame.
        /// </summary>
        public static void ShortUpdate(WallFramingManager frameManager, string groupUid)
        {
            var updater = FramingUpdater.GetUpdaterForFrame(frameManager.FrameHost, frameManager.Frame);
            new AdditionalHorizontalGroupUpdater(updater).UpdateSingleAdditionalHorizontalAdditionalElement(groupUid,
                FrameBoxes.GetOpeningBoxesNoHeightWidth(frameManager));
        }
    }
}
