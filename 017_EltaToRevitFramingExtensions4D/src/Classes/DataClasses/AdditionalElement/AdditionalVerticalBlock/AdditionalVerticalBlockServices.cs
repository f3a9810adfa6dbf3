using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public static class AdditionalVerticalBlockServices
    {
        /// <summary>
        /// Takes the block out of the frame: its members are deleted from the model and the frame
        /// forgets it; with updateFrame the frame is then built anew.
        /// </summary>
        public static void Delete(AdditionalVerticalBlock block, TotalFrame frame, FramingHost frameHost, bool updateFrame)
        {
            block.CreatedSegment?.ProfileCurve?.RemoveAllBeams(frameHost.Document);
            frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Remove(block);

            if (updateFrame)
            {
                FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame);
            }
        }
    }
}
