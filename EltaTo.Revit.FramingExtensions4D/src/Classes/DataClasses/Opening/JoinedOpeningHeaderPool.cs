using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The headers (or top supports) of joined openings, one for each piece of the openings' top
    /// edge, from left to right.
    /// </summary>
    public class JoinedOpeningHeaderPool
    {
        public List<SharedSegmentAndHeader> SharedSegments { get; set; } = new List<SharedSegmentAndHeader>();

        /// <summary>
        /// The first header laid over the opening.
        /// </summary>
        public SharedSegmentAndHeader FindSegmentByOpeningUid(string openingUid)
        {
            return SharedSegments?.FirstOrDefault(x => x != null && x.ContainsSegmentByOpeningUid(openingUid));
        }
    }
}
