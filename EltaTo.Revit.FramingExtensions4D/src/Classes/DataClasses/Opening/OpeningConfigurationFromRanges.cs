using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Settings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The configuration an opening new to a frame, or the join of two neighbouring openings,
    /// takes from the frame's framing configuration: the ranges of widths of the opening's kind
    /// (windows, doors, other openings) or of the join's kind (a window and a window, a door and a
    /// window), for bearing or non-bearing hosts as the host is, name the configuration of the
    /// range the width (of the opening, or of the gap between the joined openings) falls in. A
    /// range that names none (its "none" entry), or a width that no range holds, gives none.
    /// </summary>
    public static class OpeningConfigurationFromRanges
    {
        private const string NoConfigurationGuid = "-1";

        private const double Tolerance = 1e-9;

        /// <summary>
        /// A new opening of the frame for the element: framed as the configuration its range
        /// names, or without settings when the range names none.
        /// </summary>
        public static FrameOpening NewOpening(Element insert, double width, TotalFrame frame, FramingHost frameHost)
        {
            var opening = new FrameOpening { OpeningInfo = new FrameOpeningInfo { OpeningUID = insert.UniqueId } };
            WallOpeningType openingType = GetOpeningType(insert);
            string guid = GetConfigurationGuid(frame, frameHost, x => GetRanges(x, openingType), width);
            if (guid == null)
            {
                return opening;
            }

            var confData = frame.GetFrameConfigurationData(frameHost, openingType);
            FrameInfoOpeningConfig config = FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>
                .GeRepository(FrameInfoOpeningConfig.GetPath(confData, true), frame.GetStudBlock())
                .Configurations?.Select(x => x.Item).FirstOrDefault(x => x.GUID == guid);
            if (config != null)
            {
                opening.InitialConfigurationName = config.ConfigurationName;
                FrameOpeningSettingsApplier.ApplyDefault(opening, config, frameHost.Document, frame);
            }

            return opening;
        }

        /// <summary>
        /// The joined opening configuration of the join of two neighbouring openings that the
        /// range of the join's kind and width names: two windows join as windows, a door and a
        /// window as a door and a window; null for any other join or when the range names none.
        /// </summary>
        public static JoinedOpeningConfig GetJoinedOpeningConfig(FrameOpening left, FrameOpening right, double width, TotalFrame frame, FramingHost frameHost)
        {
            var kinds = new[] { left, right }.Select(x => GetOpeningType(x.OpeningInfo?.GetOpening(frameHost.Document))).ToList();
            OpeningOpeningJoinType joinType = kinds.All(x => x == WallOpeningType.Window) ? OpeningOpeningJoinType.WindowToWindow
                : kinds.Contains(WallOpeningType.Door) && kinds.Contains(WallOpeningType.Window) ? OpeningOpeningJoinType.DoorToWindow
                : OpeningOpeningJoinType.Invalid;
            string guid = joinType == OpeningOpeningJoinType.Invalid ? null : GetConfigurationGuid(frame, frameHost,
                x => joinType == OpeningOpeningJoinType.WindowToWindow ? x.WindowWindowJoinRanges : x.DoorWindowJoinRanges, width);
            if (guid == null)
            {
                return null;
            }

            var confData = CommonOpeningConfigurationManager.GetFrameConfigurationDataForOpeningRanges((FrameConfigurationInfo)frame.GetDefaultFrameInfo(),
                frame.GetConfigurationType(), BearingTypeUtilities.GetBearingType(frameHost.ParentHost), joinType);
            return JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                GLOBAL_SETTINGS.GlobalBeamsCache).FirstOrDefault(x => x.GUID == guid);
        }

        /// <summary>
        /// Doors, windows, and the other openings a frame takes (generic models).
        /// </summary>
        private static WallOpeningType GetOpeningType(Element insert)
        {
            var bic = insert?.Category?.BuiltInCategory ?? BuiltInCategory.INVALID;
            if (bic == BuiltInCategory.OST_Doors)
            {
                return WallOpeningType.Door;
            }

            if (bic == BuiltInCategory.OST_Windows)
            {
                return WallOpeningType.Window;
            }

            return GlobalOpeningSettings.IsNonDoorWindowOpening(bic) ? WallOpeningType.SystemOpening : WallOpeningType.Undefined;
        }

        private static OpeningConfigurationRanges GetRanges(FrameConfigurationInfo framingConfig, WallOpeningType openingType)
        {
            switch (openingType)
            {
                case WallOpeningType.Door:
                    return framingConfig.DoorOpeningsRanges;
                case WallOpeningType.Window:
                    return framingConfig.WindowOpeningsRanges;
                case WallOpeningType.SystemOpening:
                    return framingConfig.SystemOpeningsRanges;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The GUID of the configuration that the first range holding the width names, among the
        /// ranges of the host's bearing type; null when there is none.
        /// </summary>
        private static string GetConfigurationGuid(TotalFrame frame, FramingHost frameHost,
            System.Func<FrameConfigurationInfo, OpeningConfigurationRanges> ranges, double width)
        {
            if (!(frame?.GetDefaultFrameInfo() is FrameConfigurationInfo framingConfig))
            {
                return null;
            }

            OpeningConfigurationRanges kindRanges = ranges(framingConfig);
            ConfigurationRanges bearingRanges = BearingTypeUtilities.GetBearingType(frameHost?.ParentHost) == BearingType.Bearing
                ? kindRanges?.BearingWalls
                : kindRanges?.NonBearingWalls;
            string guid = bearingRanges?.Ranges
                .FirstOrDefault(x => width >= x.From - Tolerance && width <= x.To + Tolerance)?.ConfigurationGUID?.GUID;
            return string.IsNullOrEmpty(guid) || guid == NoConfigurationGuid ? null : guid;
        }
    }
}
