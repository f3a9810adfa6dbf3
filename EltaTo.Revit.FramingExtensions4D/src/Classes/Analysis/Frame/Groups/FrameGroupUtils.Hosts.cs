using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.Mirror.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    public static partial class FrameGroupUtils
    {
        /// <summary>
        /// The hosts without those whose frames are copies in a frames group: a host copied from
        /// an original host that is still in the model takes its frames, and so its details, from
        /// the original.
        /// </summary>
        public static List<WallAndFrames> FilterOutFramesInFramingGroup(List<WallAndFrames> hosts)
        {
            var provider = new MirroredFrameHostInfoProvider();
            return (hosts ?? new List<WallAndFrames>()).Where(x =>
            {
                var host = x.FrameHost?.DirectFrameHost;
                var original = host == null ? null : provider.Provide(host)?.OriginalHost;
                return string.IsNullOrEmpty(original) || host.Document?.GetElement(original) == null;
            }).ToList();
        }
    }
}
