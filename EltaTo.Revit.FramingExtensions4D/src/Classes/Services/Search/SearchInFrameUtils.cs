using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Services.Search
{
    /// <summary>
    /// The vertical segments of a frame, as the stud commands (split, delete, additional
    /// elements) work on them.
    /// </summary>
    public static class SearchInFrameUtils
    {
        /// <summary>
        /// Setting a framing beam carries when the user deleted its beam.
        /// </summary>
        private const string DeletedSettingKey = "DeleteThisElement";

        /// <summary>
        /// The vertical segments: studs, frame ends, T joins and ridges, with the opening members
        /// (kings, trimmers, cripples) and the additional vertical elements when asked. Segments
        /// whose beams were all deleted by the user are left out unless includeDeleted.
        /// </summary>
        public static List<VerticalFrameSegment> GetSegments(this TotalFrame frame, Document doc, bool includeDeleted, bool includeOpeningMembers, bool includeAdditional)
        {
            var openingTypes = new[]
            {
                StudType.KingStud, StudType.TrimmerStud, StudType.TopTrimmerStud, StudType.BottomTrimmerStud, StudType.TopCrippleStud, StudType.BottomCripleStud
            };
            var additionalTypes = new[] { StudType.VerAdditionalElementStud, StudType.VerAdditionalElementSupportStud };
            var frameTypes = new[] { StudType.VerticalStud, StudType.WallEndStud, StudType.TJoinStud, StudType.RidgeStud };

            return frame.GetSegmentsWithStudType()
                .Where(x => frameTypes.Contains(x.Value)
                            || includeOpeningMembers && openingTypes.Contains(x.Value)
                            || includeAdditional && additionalTypes.Contains(x.Value))
                .Select(x => x.Key)
                .Where(x => includeDeleted || !IsDeleted(x))
                .Distinct()
                .ToList();
        }

        private static bool IsDeleted(VerticalFrameSegment segment)
        {
            var beams = segment.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
            return beams != null && beams.Count > 0 && beams.All(x => x.HasSetting(DeletedSettingKey));
        }

        /// <summary>
        /// The vertical segment with the given segment id, opening members included when asked.
        /// With a beam number, a segment holding only that beam of the segment is given, as a
        /// split stud stands for one beam of its original segment.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentBySegmentUid(TotalFrame frame, Document doc, string segmentUid, bool includeDeleted,
            bool includeOpeningMembers = false, string beamNumberInSegment = null)
        {
            if (frame == null || string.IsNullOrEmpty(segmentUid))
            {
                return null;
            }

            var segment = frame.GetSegments(doc, includeDeleted, includeOpeningMembers, true).FirstOrDefault(x => x.UID == segmentUid);
            if (segment == null || string.IsNullOrEmpty(beamNumberInSegment) || !int.TryParse(beamNumberInSegment, out var beamNumber))
            {
                return segment;
            }

            var framingBeams = segment.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
            if (framingBeams == null || beamNumber < 0 || beamNumber >= framingBeams.Count)
            {
                return null;
            }

            var beam = framingBeams[beamNumber];
            var beamElement = beam.GetBeam(doc) as FamilyInstance;
            var curve = (beamElement?.Location as LocationCurve)?.Curve ?? segment.ProfileCurve.GetCurve();
            var single = new VerticalFrameSegment(curve, 0, FrameSide.Left)
            {
                UID = segment.UID,
                ProfileCurve = { FramingBeamsMngr = new FramingBeamsManager(beam) }
            };
            return single;
        }
    }
}
