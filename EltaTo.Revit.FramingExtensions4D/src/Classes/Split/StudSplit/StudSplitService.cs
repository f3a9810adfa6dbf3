using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// The splits of single studs: a stud picked is split with the settings the user accepts in the stud split
    /// window, and the splits of the studs picked are deleted. A stud's split is stored on its frame for the
    /// stud's member in its segment (by the member's number there); a split recorded for the whole segment, as
    /// the automatic split records it, covers each of its members.
    /// </summary>
    public static class StudSplitService
    {
        /// <summary>
        /// The stud selected (or picked) is split with the settings shown in the stud split window, starting from
        /// the frame's default split settings. Cancelled when no stud of a frame is picked or the window is closed.
        /// </summary>
        public static Result PromptToSplitStud(UIDocument uiDoc)
        {
            WallAndFrames hostAndFrame = StudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance stud,
                FramingLocalizationUtils.GetString("messageSelectStud"), new OnlyVerticalStudOrJoistSelectionFilter(), false);
            if (hostAndFrame?.Frames?.Any() != true || stud == null)
            {
                return Result.Cancelled;
            }

            TotalFrame frame = hostAndFrame.Frames[0];
            StudSplitSettings settings = ObjectCopier.CloneXML(frame.SplitsOfFrame.StudSplits.DefaultSplitSettings);
            string caption = FramingLocalizationUtils.GetString("globalCaptionSplitStud", "Split stud");
            var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            window.Init(settings, frame, uiDoc.Document, ModifyFrameHandlerExecuter.EDIT_FRAME, FormShowReason.ModifyInstanceConfiguration, caption, out _);
            window.SetTitle(caption);
            window.ShowDialog();
            return window.DialogResult == true ? SplitStud(hostAndFrame.FrameHost, frame, stud, settings) : Result.Cancelled;
        }

        /// <summary>
        /// The stud's member is split with the settings, in place of its earlier split, and the frame is updated.
        /// Cancelled when the stud is no stud of the frame or the user stopped the update.
        /// </summary>
        public static Result SplitStud(FramingHost frameHost, TotalFrame frame, FamilyInstance stud, StudSplitSettings settings)
        {
            VerticalFrameSegment segment = GetOriginalStud(frame, frameHost.Document, stud, out string number);
            VerticalFrameSegment member = segment == null
                ? null
                : SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, frameHost.Document, segment.UID, true, true, number);
            if (member == null)
            {
                return Result.Cancelled;
            }

            member.TMP_TAG2 = number;
            frame.SplitsOfFrame.StudSplits.RemoveAllSplitsForOriginalStud(StudSplitter.GetStudSegmentUid(segment), number);
            new StudSplitter(frame, frameHost.Document).AddStudToSplitStuds(member, settings, stud);
            return FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame, true) ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>
        /// The splits of the studs selected (or picked) that are split, or are pieces of a split stud, are deleted,
        /// and each frame that lost one is updated. Cancelled when the user stopped an update.
        /// </summary>
        public static Result PromptToDeleteStudSplits(UIDocument uiDoc)
        {
            Document doc = uiDoc.Document;
            var pieces = new SplitedStudSelectionFilter(new StudSelectionFilter());
            var filter = new PredicatesSelectionFilter(x => pieces.AllowElement(x)
                                                            || HasSplit(ExtractFrameRelatedDataFromElement.GetFrameFromStud(x), doc, x));
            foreach (var hostAndStuds in WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, filter,
                         FramingLocalizationUtils.GetString("messageSelectStud")))
            {
                foreach (var studsInFrame in hostAndStuds.StudsInFrames)
                {
                    TotalFrame frame = studsInFrame.Item2;
                    foreach (FamilyInstance stud in studsInFrame.Item1)
                    {
                        VerticalFrameSegment segment = GetOriginalStud(frame, doc, stud, out string number);
                        frame.SplitsOfFrame.StudSplits.RemoveAllSplitsForOriginalStud(StudSplitter.GetStudSegmentUid(segment), number);
                        frame.SplitsOfFrame.StudSplits.RemoveAllSplitsForOriginalStud(StudSplitter.GetStudSegmentUid(segment), string.Empty);
                    }

                    if (FramingUpdater.GetUpdaterForFrame(hostAndStuds.FrameHost, frame).UpdateFrame(frame, true))
                    {
                        return Result.Cancelled;
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// A split is stored for the stud's member, or for the whole segment it stands in.
        /// </summary>
        private static bool HasSplit(TotalFrame frame, Document doc, Element stud)
        {
            string number = null;
            VerticalFrameSegment segment = frame == null ? null : GetOriginalStud(frame, doc, stud, out number);
            return segment != null && (frame.SplitsOfFrame.StudSplits.GetOriginalStudSplit(StudSplitter.GetStudSegmentUid(segment), number) != null
                                       || frame.SplitsOfFrame.StudSplits.GetOriginalStudSplit(StudSplitter.GetStudSegmentUid(segment), string.Empty) != null);
        }

        /// <summary>
        /// The stud segment the element stands in, with the number of its member there: for a piece of a split
        /// stud, the segment it was cut from. Null when the element is no stud of the frame.
        /// </summary>
        private static VerticalFrameSegment GetOriginalStud(TotalFrame frame, Document doc, Element stud, out string number)
        {
            VerticalFrameSegment segment = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, doc, stud.UniqueId, out number);
            if (segment != null)
            {
                return segment;
            }

            segment = frame.FindAnySegmentByBeamUid(stud.UniqueId);
            number = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.FindIndex(x => x.BeamUID == stud.UniqueId).ToString();
            return segment;
        }
    }
}
