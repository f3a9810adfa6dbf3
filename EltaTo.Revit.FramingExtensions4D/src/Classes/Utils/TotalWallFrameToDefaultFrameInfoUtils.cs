using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Utilities;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Framing configurations made from frames as they stand.
    /// </summary>
    public static class TotalWallFrameToDefaultFrameInfoUtils
    {
        /// <summary>
        /// The configuration the frame was framed with, its wall frame settings replaced by the
        /// frame's own (spacing, offsets, tools, types filter), without opening configurations;
        /// saved under the name of the configuration it came from and the wall's id, so the
        /// configuration itself is kept. Null for a frame without one.
        /// </summary>
        public static FrameConfigurationInfo Convert(TotalFrame frame)
        {
            var source = frame?.GetDefaultFrameInfo();
            if (source == null)
            {
                return null;
            }

            var configuration = new FrameConfigurationInfo();
            ReflectionUtils.CopyBaseClassValuesToDerivedClass<DefaultFrameInfo, FrameConfigurationInfo>(
                Serializer.CloneObjectByXmlSerialization(source), configuration);

            var wallFrame = new DefaultWallFrameInfo
            {
                LJoinType = source.DefaultWallFrame?.LJoinType ?? default,
                VEndType = source.DefaultWallFrame?.VEndType ?? default,
                TJoinType = source.DefaultWallFrame?.TJoinType ?? default,
                WallEndJoinsConnectionConfigs = configuration.DefaultWallFrame?.WallEndJoinsConnectionConfigs ?? new List<RotatableConnectionBase>(),
                StartSegmentJoinsConnectionConfigs = configuration.DefaultWallFrame?.StartSegmentJoinsConnectionConfigs ?? new List<RotatableConnectionBase>(),
                EndSegmentJoinsConnectionConfigs = configuration.DefaultWallFrame?.EndSegmentJoinsConnectionConfigs ?? new List<RotatableConnectionBase>()
            };
            if (frame.CommonWallFrameInfo != null)
            {
                ReflectionUtils.CopyBaseClassValuesToDerivedClass<CommonFrameInfo, DefaultWallFrameInfo>(
                    Serializer.CloneObjectByXmlSerialization(frame.CommonWallFrameInfo), wallFrame);
            }

            configuration.DefaultWallFrame = wallFrame;
            var name = string.IsNullOrWhiteSpace(frame.CommonWallFrameInfo?.InitialConfigurationName)
                ? source.ConfigurationName
                : frame.CommonWallFrameInfo.InitialConfigurationName;
            var wallUid = frame.CommonWallFrameInfo?.WallUID;
            configuration.ConfigurationName = string.IsNullOrWhiteSpace(wallUid) ? name : name + " (" + wallUid + ")";
            configuration.Persist();
            return configuration;
        }

        /// <summary>
        /// Saves a configuration from each frame of the hosts.
        /// </summary>
        public static void SaveAsXml(List<WallAndFrames> hosts)
        {
            foreach (var frame in (hosts ?? new List<WallAndFrames>()).Where(x => x?.Frames != null).SelectMany(x => x.Frames))
            {
                Convert(frame);
            }
        }
    }
}
