using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.ElementUtils.StorageClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// What creating and updating the studs of a frame share: the studs laid out by the frame's
    /// spacing rule, less those that would stand in an opening, a T joint's gap or on the middle
    /// stud, and the members of the studs' block placed on each of them.
    /// </summary>
    public class StudCreatorUpdaterBase
    {
        protected readonly WallFramingManager _frameManager;
        protected readonly FrameBoxes _frameBoxes;

        public StudCreatorUpdaterBase(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            _frameManager = frameManager;
            _frameBoxes = frameBoxes ?? new FrameBoxes();
        }

        /// <summary>
        /// Common parameters and rotation first, then the slopes of the ends on the members they
        /// join and the row data of the block item.
        /// </summary>
        public static void UpdateParameters(WallFramingManager frameManager, FamilyInstance beam, CustomJoinItemAnalyzed item,
            VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            var frame = frameManager.Frame;
            beam.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData(), false);
            BeamRotator.RotateStud(frameManager, beam, fb, item.Item.JoinItemDefinition);
            beam.SetRoofSlope(segment, frame, ExtendEndsData.GetDefault(), false, true, joinsToTopSegment,
                joinsToBottomSegment, false, false, true);
            CustomJoinUpdaterUtils.SetRowParameter(beam, item);
            beam.SetRotatedParametersSpecialCase180(item);
        }

        /// <summary>
        /// The left and right stud groups of the frame's spacing rule, without the studs whose
        /// line falls into a box.
        /// </summary>
        protected List<VerticalFrameSegmentGroup> GetStudGroups()
        {
            StudsCalculatorFactory.Create(_frameManager, _frameBoxes)
                .GetLeftRightStudGroups(out var left, out var right);
            var boxes = _frameBoxes.OpeningBoxes.Concat(_frameBoxes.GapBoxes).ToList();
            foreach (var group in new[] { left, right })
            {
                group.Segments.RemoveAll(segment =>
                {
                    var line = segment.ProfileCurve.GetLine();
                    return OrientedXyzBoxUtils.IsLineIntersectingBoxes(line, boxes, true)
                           || _frameBoxes.MiddleStudBoxes.Any(box => box.IsIntersecting(line));
                });
            }

            return new List<VerticalFrameSegmentGroup> { left, right };
        }

        /// <summary>
        /// Places the members of the studs' block on every stud of the frame; false when the
        /// frame's studs have no block with members.
        /// </summary>
        protected bool PlaceStudMembers()
        {
            var block = _frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block;
            if (block == null || !block.HasDefinedBeams())
                return false;

            var studsUpdater = new StudsUpdaterCustom(_frameManager, _frameBoxes, block);
            foreach (var segment in _frameManager.Frame.GetStudSegments(false))
            {
                new StudCustomUpdater(studsUpdater, _frameManager, block).UpdateVertical(segment);
                if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
                    break;
            }

            return true;
        }

        protected static bool IsCancelled()
        {
            return EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser;
        }
    }
}
