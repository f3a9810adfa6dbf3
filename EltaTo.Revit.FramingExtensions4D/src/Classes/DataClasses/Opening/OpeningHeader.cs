using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The header over an opening: its members are laid on the top segment, upward from the
    /// opening's top edge, by the header type; the bottom segment follows the edge itself.
    /// </summary>
    public class OpeningHeader
    {
        public FrameOpeningSegment TopSegment { get; set; } = new FrameOpeningSegment();

        public FrameOpeningSegment BottomSegment { get; set; } = new FrameOpeningSegment();

        public OpeningHeaderType HeaderType { get; set; }

        /// <summary>
        /// Laid as a skylight's header is: across a shaft-like opening of a sloped frame.
        /// </summary>
        public bool IsSkylightLike { get; set; }

        public bool RotateBySlope { get; set; }

        public bool HeaderExists(Document doc)
        {
            return TopSegment?.ProfileCurve?.HasBeams(doc) == true;
        }

        /// <summary>
        /// The header's members, the first laid one first; zero-volume members are left out when
        /// asked.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool onlyNonZeroVolume)
        {
            return (TopSegment?.GetAllBeams(doc) ?? new List<FamilyInstance>())
                .Where(x => x != null && (!onlyNonZeroVolume || VolumeUtils.IsNonZeroVolume(x)))
                .ToList();
        }

        /// <summary>
        /// The member laid first, on the opening's top edge.
        /// </summary>
        public FamilyInstance GetFirstHeaderBeam(Document doc)
        {
            return GetAllBeams(doc, false).FirstOrDefault();
        }

        /// <summary>
        /// The member laid last, the farthest from the opening; zero-volume members are passed
        /// over when asked.
        /// </summary>
        public FamilyInstance GetLastHeaderBeam(Document doc, bool onlyNonZeroVolume = false)
        {
            return GetAllBeams(doc, onlyNonZeroVolume).LastOrDefault();
        }

        /// <summary>
        /// The header's direction turned up in the frame's plane (the normal given): the way its
        /// members are stacked; null without a curve.
        /// </summary>
        public XYZ GetVectorOfSingleHeaderSegment(XYZ frameNormal)
        {
            return TopSegment?.GetStackVector(frameNormal, true);
        }

        /// <summary>
        /// A header turned by the slope stands tilted: a distance across it is longer upright
        /// (toVertical) and shorter the other way, by the slope of the header's line.
        /// </summary>
        public double GetRecalculatedIfNeeded(double distance, bool toVertical)
        {
            if (!IsSkylightLike || !RotateBySlope)
            {
                return distance;
            }

            double cos = TopSegment?.GetSlopeCosine() ?? 1;
            if (cos < 1e-9)
            {
                return distance;
            }

            return toVertical ? distance / cos : distance * cos;
        }
    }
}
