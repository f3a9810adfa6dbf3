using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// Places the beams of an opening's header (or of the header that supports the top plate) in
    /// the beam slots of the header segment: a beam already in a slot is moved to its new line,
    /// an empty slot gets a new beam; a locked beam is left as it is.
    /// </summary>
    public class HeaderUpdaterBase
    {
        protected readonly WallFramingManager _frameManager;
        protected readonly StudType _headerStudType;

        public HeaderUpdaterBase(WallFramingManager frameManager, StudType headerStudType)
        {
            _frameManager = frameManager;
            _headerStudType = headerStudType;
        }

        protected bool IsTopSupportHeader()
        {
            return _headerStudType == StudType.TopSupportHeaderStud;
        }

        /// <summary>
        /// A header beam lying flat in the wall, turned as its block item says.
        /// </summary>
        protected FamilyInstance AddNonRotatedHeaderBeam(string openingUid, CustomJoinItemAnalyzed item, XYZ frameBottomToTopVector,
            FrameOpeningSegment segment, int index, Line insertLine, FamilySymbol symbol, bool isTopSupportHeader,
            HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData, string tag,
            bool isJoinedHeader, ExtendEndsData extendEnds)
        {
            var beam = PlaceHeaderBeam(segment, index, insertLine, symbol, openingUid, tag, leftConnectionData, rightConnectionData, extendEnds);
            if (beam != null)
            {
                BeamRotator.RotateSillSillHeader(_frameManager, item, frameBottomToTopVector, beam, false);
            }

            return beam;
        }

        /// <summary>
        /// A header beam turned by 90 degrees, standing across the wall along the item's side
        /// vector.
        /// </summary>
        protected FamilyInstance AddRotatedHeaderBeam(FrameOpeningSegment segment, CustomJoinItemAnalyzed item,
            HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData, int index,
            string openingUid, bool isOutOfPlane, Line insertLine, FamilySymbol symbol, XYZ pushToSideVector, bool isTopSupportHeader,
            XYZ beamYVector, ExtendEndsData extendEnds)
        {
            var beam = PlaceHeaderBeam(segment, index, insertLine, symbol, openingUid, null, leftConnectionData, rightConnectionData, extendEnds);
            if (beam != null)
            {
                BeamRotator.RotateRotatedSillHeader(_frameManager, item, pushToSideVector, beam);
            }

            return beam;
        }

        /// <summary>
        /// An end counts as extended when the header reaches past the opening's edge on that side.
        /// </summary>
        private FamilyInstance PlaceHeaderBeam(FrameOpeningSegment segment, int index, Line insertLine, FamilySymbol symbol,
            string openingUid, string tag, HorOpeningElementConnectionData leftConnectionData,
            HorOpeningElementConnectionData rightConnectionData, ExtendEndsData extendEnds)
        {
            var doc = _frameManager.FrameHost.Document;
            var frame = _frameManager.Frame;
            var framingBeams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
            if (index < 0 || index >= framingBeams.Count)
            {
                return null;
            }

            var fb = framingBeams[index];
            var beam = fb?.GetBeam(doc) as FamilyInstance;
            if (BeamCreator.IsBeamLocked(beam))
            {
                return beam;
            }

            var disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
            if (beam != null)
            {
                UtilsWallPlus.AssignLocationCurve(beam, insertLine, symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
            }
            else
            {
                beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, doc, symbol,
                    _frameManager.FrameHostLevel, insertLine, disallowJoins, false, openingUid);
                if (beam == null)
                {
                    return null;
                }

                framingBeams[index] = new FramingBeam(beam, fb);
            }

            if (!string.IsNullOrEmpty(tag))
            {
                segment.TMP_TAG = tag;
            }

            beam.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData(), false);
            BeamCreator.SetExtended(beam, 0, (leftConnectionData?.FinalOffset ?? 0) > 0 || (extendEnds != null && extendEnds.ExtendStart != ExtendEndType.None));
            BeamCreator.SetExtended(beam, 1, (rightConnectionData?.FinalOffset ?? 0) > 0 || (extendEnds != null && extendEnds.ExtendEnd != ExtendEndType.None));
            return beam;
        }
    }
}
