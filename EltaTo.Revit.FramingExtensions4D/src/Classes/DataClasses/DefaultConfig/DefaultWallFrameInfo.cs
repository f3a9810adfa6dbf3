using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The wall frame settings of a framing configuration: those a frame takes over when it is
    /// made (stud spacing, offsets, tool settings, types filter; see
    /// CommonFrameInfo.SetFromConfiguration), the kinds of its L, V and T joins, and the
    /// connection configurations of its frame ends: at the wall ends, and at the start and end
    /// segments.
    /// </summary>
    public class DefaultWallFrameInfo : CommonFrameInfo
    {
        public FrameEndType LJoinType { get; set; }

        public FrameEndType VEndType { get; set; }

        public TJoinType TJoinType { get; set; }

        public List<RotatableConnectionBase> WallEndJoinsConnectionConfigs { get; set; } = new List<RotatableConnectionBase>();

        public List<RotatableConnectionBase> StartSegmentJoinsConnectionConfigs { get; set; } = new List<RotatableConnectionBase>();

        public List<RotatableConnectionBase> EndSegmentJoinsConnectionConfigs { get; set; } = new List<RotatableConnectionBase>();

        /// <summary>
        /// The frame end connection configurations of the chosen kinds (all by default), without
        /// empty entries.
        /// </summary>
        public IEnumerable<RotatableConnectionBase> GetAllFrameEndJoinsConnectionConfigs(bool wallEnds = true,
            bool startSegments = true, bool endSegments = true)
        {
            var result = new List<RotatableConnectionBase>();
            if (wallEnds) result.AddRange(WallEndJoinsConnectionConfigs ?? new List<RotatableConnectionBase>());
            if (startSegments) result.AddRange(StartSegmentJoinsConnectionConfigs ?? new List<RotatableConnectionBase>());
            if (endSegments) result.AddRange(EndSegmentJoinsConnectionConfigs ?? new List<RotatableConnectionBase>());
            return result.Where(x => x != null);
        }
    }
}
