using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Actions
{
    /// <summary>
    /// What framing does with a host whose layer is framed already, and the notice given when a
    /// host's layers no longer match its frames.
    /// </summary>
    public static class FrameActionUtils
    {
        /// <summary>
        /// Tells the user that the layers of the host changed since it was framed, so that its
        /// frames no longer fit and it has to be framed again.
        /// </summary>
        public static void FrameHostStructureChanged(this FramingHost frameHost)
        {
            MessageBoxUtilities.ShowMessage1(
                FramingLocalizationUtils.GetString("messageFrameHostStructureChanged") + " (" + frameHost.DirectFrameHost.Id.Value + ")",
                MessageBoxIcon.Warning);
        }

        /// <summary>
        /// A layer with no frame yet is framed. For a framed one, existingFrames holds its frame,
        /// and the action chosen for all conflicts is taken, or else the user is asked: update the
        /// frame, delete it and frame again, or clear the host and frame again. Asked, the user may
        /// keep the answer for all the layers that follow; a cancelled question gives
        /// PromtToSelectAction, and the layer is left as it is.
        /// </summary>
        public static FrameAction PreProccessFrameHost(FramingHost frameHost, CompoundStructureLayerInfo layer,
            out WallAndFrames existingFrames, ref FrameAction frameActionForAllConficts)
        {
            existingFrames = WallAndFrames.Get(frameHost);
            TotalFrame layerFrame = existingFrames.Frames?.FirstOrDefault(x => x.LayerInfo?.MainLayer != null && layer != null && x.LayerInfo.MainLayer.EqualsTo(layer));
            if (layerFrame == null)
            {
                return FrameAction.Frame;
            }

            existingFrames = WallAndFrames.Get(frameHost, layerFrame);
            if (frameActionForAllConficts != FrameAction.PromtToSelectAction)
            {
                return frameActionForAllConficts;
            }

            var dialog = new TaskDialog(FramingLocalizationUtils.GetString("captionLayerIsFramed"))
            {
                MainInstruction = FramingLocalizationUtils.GetString("messageLayerIsFramed"),
                VerificationText = FramingLocalizationUtils.GetString("textDoForAllFramedLayers"),
                CommonButtons = TaskDialogCommonButtons.Cancel
            };
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, FramingLocalizationUtils.GetString("actionUpdateFrame"));
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, FramingLocalizationUtils.GetString("actionDeleteAndReframe"));
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink3, FramingLocalizationUtils.GetString("actionClearAndReframe"));

            FrameAction action;
            switch (dialog.Show())
            {
                case TaskDialogResult.CommandLink1:
                    action = FrameAction.Update;
                    break;
                case TaskDialogResult.CommandLink2:
                    action = FrameAction.DeleteAndReframe;
                    break;
                case TaskDialogResult.CommandLink3:
                    action = FrameAction.ClearAndReFrame;
                    break;
                default:
                    return FrameAction.PromtToSelectAction;
            }

            if (dialog.WasVerificationChecked())
            {
                frameActionForAllConficts = action;
            }

            return action;
        }
    }
}
