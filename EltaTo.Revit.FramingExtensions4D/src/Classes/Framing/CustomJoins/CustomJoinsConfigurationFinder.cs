/*
 * Extension methods on TotalFrame that find the custom connection for a frame segment. The UID
 * lookup returns whatever connection the frame search reports. The segment lookup returns a
 * connection only for vertical studs, and only the frame's stud block. Every other case returns
 * null.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public static class CustomJoinsConfigurationFinder
    {
        /// <summary>
        /// The stud type from the search is discarded.
        /// </summary>
        public static CustomConnectionBase GetCustomConnectionBySegmentUid(this TotalFrame frame, string segmentUid)
        {
            CustomConnectionBase customConnection = null;
            frame.FindVerticalSegmentByBeamUid(segmentUid, out StudType studType, out customConnection);
            return customConnection;
        }

        /// <summary>
        /// Returns null for a null segment or when no segment matches its UID.
        /// </summary>
        public static CustomConnectionBase GetCustomConnectionBySegment(this TotalFrame frame, VerticalFrameSegment segment)
        {
            if (segment != null)
            {
                var foundBeam = frame.FindAnySegmentByBeamUid(segment.UID, out StudType studType);
                if (foundBeam != null)
                {
                    return GetCustomConnectionByStudType(frame, studType);
                }
            }

            return null;
        }

        /// <summary>
        /// Only VerticalStud maps to a connection, and every other stud type gives null.
        /// </summary>
        private static CustomConnectionBase GetCustomConnectionByStudType(TotalFrame frame, StudType studType)
        {
            if (studType == StudType.VerticalStud)
            {
                return frame.GetStudBlock();
            }

            return null;
        }
    }
}
