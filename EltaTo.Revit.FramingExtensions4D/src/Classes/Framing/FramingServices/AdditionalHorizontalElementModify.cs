using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Forms;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Changes a placed additional element of a frame: the settings of its group are shown in the
    /// framing window and the frame is updated when they are accepted.
    /// </summary>
    public static class AdditionalHorizontalElementModify
    {
        /// <summary>
        /// The group of the member is found in the host's first frame: a horizontal element, an
        /// additional stud or a support stud, each shown with its own caption. Cancelled when the
        /// member belongs to no such group or the window is not accepted.
        /// </summary>
        public static Result PromptToAdditionalElement(WallAndFrames selectedFrame, FamilyInstance selectedStud,
            MultiHostMiscServices.ModifyAdditionalCaptions captions, BeamTypesCahce beamCache, FrameHostType frameHostType)
        {
            TotalFrame frame = selectedFrame.Frames[0];
            FramingHost frameHost = selectedFrame.FrameHost;
            Document doc = frameHost.Document;
            object found = frame.FindAdditionalElementByStud(selectedStud.UniqueId, out _);
            var window = new MainWindow(frameHostType);
            if (found is AdditionalElementCreateData horizontal)
            {
                var group = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(horizontal, frame);
                window.Init(group, frame, doc, ModifyFrameHandlerExecuter.EDIT_FRAME, beamCache, FormShowReason.ModifyInstanceConfiguration);
                window.SetTitle(captions.ModifyAdditionalHorizontal);
                window.ShowDialogModifyAdditional(() => window.Init(group, frame, doc, ModifyFrameHandlerExecuter.EDIT_FRAME, beamCache,
                    FormShowReason.ModifyInstanceConfiguration));
            }
            else if (found is AdditionalVerticalCreateData vertical)
            {
                var group = AdditionalElementManager.GetMainGroupElementAdditionalStud(frame, vertical);
                bool support = group is AdditionalVerticalAdditionalStudCreateData;
                var type = support ? AdditionalElementType.SupportStudVertical : AdditionalElementType.Vertical;
                window.Init(group, frame, doc, ModifyFrameHandlerExecuter.EDIT_FRAME, beamCache, true, type, support);
                window.SetTitle(support ? captions.ModifyAdditionalSupportStud : captions.ModifyAdditionalStud);
                window.ShowDialogModifySupportStud(() => window.Init(group, frame, doc, ModifyFrameHandlerExecuter.EDIT_FRAME, beamCache,
                    true, type, support));
            }
            else
            {
                return Result.Cancelled;
            }

            if (window.DialogResult != true)
            {
                return Result.Cancelled;
            }

            FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame);
            return Result.Succeeded;
        }
    }
}
