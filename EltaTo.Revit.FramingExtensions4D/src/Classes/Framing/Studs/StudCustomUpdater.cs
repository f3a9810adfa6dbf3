using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Places the members of a custom connection block on one stud segment, taking the stud's
    /// line, beams and parameters from the studs updater it belongs to.
    /// </summary>
    public class StudCustomUpdater : VerticalCustomElementUpdaterBase
    {
        protected readonly StudsUpdaterCustom _updater;

        public StudCustomUpdater(StudsUpdaterCustom updater, WallFramingManager frameManager, CustomConnectionBase block)
            : base(frameManager, block)
        {
            _updater = updater;
        }

        protected override IInsertLineData GetSegmentCenterLine(VerticalFrameSegment verticalSegment)
        {
            return _updater.GetSegmentCenterLine(verticalSegment);
        }

        protected override IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, IInsertLineData line,
            out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            return _updater.GetInsertLine(verticalSegment, line, out joinsToTopSegment, out joinsToBottomSegment);
        }

        /// <summary>
        /// A member is left out where it would run into an opening's members or a vertical block.
        /// </summary>
        protected override bool IsAllowedToPlace(ref IInsertLineData insertLine, FamilySymbol fs)
        {
            return !_updater.FrameManager.ProtectionBounds.IntersectsOpeningElements((Line)insertLine.InsertLine, fs,
                _updater.FrameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, out _);
        }

        protected override FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
        {
            return _updater.CreateBeam(item, insertLine);
        }

        protected override void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            _updater.UpdateParameters(beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
        }
    }
}
