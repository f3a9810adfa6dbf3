using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The sills of joined openings, one for each piece of the openings' bottom edge, from left
    /// to right.
    /// </summary>
    public class JoinedOpeningSillPool
    {
        public List<SharedSegmentAndSill> SharedSegments { get; set; } = new List<SharedSegmentAndSill>();

        /// <summary>
        /// The first sill laid under the opening.
        /// </summary>
        public SharedSegmentAndSill FindSegmentByOpeningUid(string openingUid)
        {
            return SharedSegments?.FirstOrDefault(x => x != null && x.ContainsSegmentByOpeningUid(openingUid));
        }
    }
}
