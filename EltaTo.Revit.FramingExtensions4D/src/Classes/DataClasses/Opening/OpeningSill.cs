using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The sill under an opening: its members are laid on the bottom segment, downward from the
    /// opening's bottom edge, by the sill type; the top segment follows the edge itself.
    /// </summary>
    public class OpeningSill
    {
        public FrameOpeningSegment TopSegment { get; set; } = new FrameOpeningSegment();

        public FrameOpeningSegment BottomSegment { get; set; } = new FrameOpeningSegment();

        public OpeningSillType SillType { get; set; }

        public bool IsSkylightLike { get; set; }

        public bool RotateBySlope { get; set; }

        public bool HasSillBeams(Document doc)
        {
            return BottomSegment?.ProfileCurve?.HasBeams(doc) == true;
        }

        public List<FamilyInstance> GetAllBeams(Document doc, bool onlyNonZeroVolume)
        {
            return (BottomSegment?.GetAllBeams(doc) ?? new List<FamilyInstance>())
                .Where(x => x != null && (!onlyNonZeroVolume || VolumeUtils.IsNonZeroVolume(x)))
                .ToList();
        }

        /// <summary>
        /// The lowest of the sill's members.
        /// </summary>
        public FamilyInstance GetMostBottomSillBeam(Document doc, bool onlyNonZeroVolume = false)
        {
            return GetAllBeams(doc, onlyNonZeroVolume).OrderBy(GetHeight).FirstOrDefault();
        }

        /// <summary>
        /// The highest of the sill's members, the one under the opening.
        /// </summary>
        public FamilyInstance GetMostTopSillBeam(Document doc)
        {
            return GetAllBeams(doc, false).OrderByDescending(GetHeight).FirstOrDefault();
        }

        /// <summary>
        /// The sill's direction turned down in the frame's plane (the normal given): the way its
        /// members are stacked; null without a curve.
        /// </summary>
        public XYZ GetVectorOfSingleSillSegment(XYZ frameNormal)
        {
            return BottomSegment?.GetStackVector(frameNormal, false);
        }

        private static double GetHeight(FamilyInstance beam)
        {
            Curve curve = LocationUtils.GetLocationCurveCurve(beam);
            return curve == null ? double.MaxValue : curve.Evaluate(0.5, true).Z;
        }
    }
}
