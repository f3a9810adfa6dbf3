using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The nogging managers of one kind in a frame (horizontal, vertical or cut-opening
    /// noggings), one manager a nogging configuration.
    /// </summary>
    public class FrameNoggingsManagers
    {
        public List<NoggingsManager> Managers { get; set; } = new List<NoggingsManager>();

        /// <summary>
        /// The manager one of whose noggings has the given segment id, or null.
        /// </summary>
        public NoggingsManager FindNoggingManagerContainingSegment(string segmentUid)
        {
            if (string.IsNullOrEmpty(segmentUid) || Managers == null)
            {
                return null;
            }

            return Managers.FirstOrDefault(x => x?.GetAllSegments()?.Any(y => y?.UID == segmentUid) == true);
        }
    }
}
