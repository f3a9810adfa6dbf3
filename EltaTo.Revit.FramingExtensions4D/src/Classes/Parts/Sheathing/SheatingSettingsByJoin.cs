using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Sheathing
{
    /// <summary>
    /// Picks from a configuration the settings of the layer a part lies in: the side (outer or
    /// inner sheathing) and the layer (first or second) of the join info, and at a wall end the
    /// entry of the join kind. In the corner blocks the L entries hold the long end and the butt
    /// entries the butt end; the start/end blocks hold the start in the L entries and the end in
    /// the butt entries; the totally free blocks hold the inner sheathing in the L entries and the
    /// outer in the butt entries.
    /// </summary>
    public static class SheatingSettingsByJoin
    {
        public static SheathingLayout GetSheathingLayout(SheathingConfigurationVM configuration, PartJoinInfo partJoinInfo)
        {
            var side = partJoinInfo.IsExterior ? configuration.SheatingLayoutSettings.OuterSheathing : configuration.SheatingLayoutSettings.InnerSheathing;
            return partJoinInfo.IsFirst ? side.FirstLayer : side.SecondLayer;
        }

        public static Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> GetSheathingOpeningOffsetAdditional(SheathingConfigurationVM configuration, PartJoinInfo partJoinInfo)
        {
            var side = partJoinInfo.IsExterior ? configuration.AdditionalOpeningOffsets.OuterSheathing : configuration.AdditionalOpeningOffsets.InnerSheathing;
            return partJoinInfo.IsFirst ? side.FirstLayerOpenings : side.SecondLayerOpenings;
        }

        public static SheathingMarks GetSheathingMarks(SheathingConfigurationVM configuration, PartJoinInfo partJoinInfo)
        {
            var side = partJoinInfo.IsExterior ? configuration.SheatingMarkSettings.OuterSheathing : configuration.SheatingMarkSettings.InnerSheathing;
            return partJoinInfo.IsFirst ? side.FirstLayer : side.SecondLayer;
        }

        /// <summary>
        /// The settings of a sheathing layer at the wall end joined as joinType; null for a join
        /// kind that has no settings (none, crossings).
        /// </summary>
        public static PartConnectionSettings GetPartEndConnectionSettings(SheathingConfigurationVM configuration, PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
        {
            if (joinType.IsLOrLButt())
            {
                var corner = GetCorner(configuration.LConnectionSettings, partJoinInfo, joinType.IsInternalLJoins());
                return corner.GetSettings(partJoinInfo, joinType.IsButtLJoin());
            }

            if (joinType.IsVJoin())
            {
                var corner = GetCorner(configuration.VConnectionSettings, partJoinInfo, joinType.IsInternalVJoins());
                return corner.GetSettings(partJoinInfo, joinType.IsFVJoin());
            }

            if (joinType.IsTJoin() || joinType.IsTButt())
            {
                return configuration.TConnectionSettings.Settings.GetSettings(partJoinInfo, joinType.IsTButt());
            }

            var freeEnds = configuration.FreeEndConnectionSettings;
            if (joinType.IsTotalyFreeEnd())
            {
                var settings = isStartJoin ? freeEnds.FreeEndConnectionSheatingSettings : freeEnds.FreeEndEndConnectionSheatingSettings;
                return settings.GetSettings(partJoinInfo, partJoinInfo.IsExterior);
            }

            if (joinType.IsFJoin())
            {
                var settings = partJoinInfo.IsExterior ? freeEnds.StartEndConnectionOuterSheatingSettings : freeEnds.StartEndConnectionInnerSheatingSettings;
                return settings.GetSettings(partJoinInfo, !isStartJoin);
            }

            return null;
        }

        /// <summary>
        /// The single layer of a part configuration: the same join kinds as for sheathing, without
        /// side or layer choice.
        /// </summary>
        public static PartConnectionSettings GetPartEndConnectionSettings(PartConfigurationVM configuration, PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
        {
            if (joinType.IsLOrLButt())
            {
                var corner = joinType.IsInternalLJoins() ? configuration.LConnectionSettings.InnerCorner : configuration.LConnectionSettings.OuterCorner;
                return corner.GetSettings(partJoinInfo, joinType.IsButtLJoin());
            }

            if (joinType.IsVJoin())
            {
                var corner = joinType.IsInternalVJoins() ? configuration.VConnectionSettings.InnerCorner : configuration.VConnectionSettings.OuterCorner;
                return corner.GetSettings(partJoinInfo, joinType.IsFVJoin());
            }

            if (joinType.IsTJoin() || joinType.IsTButt())
            {
                return configuration.TConnectionSettings.GetSettings(partJoinInfo, joinType.IsTButt());
            }

            var freeEnds = configuration.FreeEndConnectionSettings;
            if (joinType.IsTotalyFreeEnd())
            {
                return isStartJoin ? freeEnds.FreeEndConnectionSheatingSettings : freeEnds.FreeEndEndConnectionSheatingSettings;
            }

            if (joinType.IsFJoin())
            {
                return freeEnds.StartEndConnectionSheatingSettings.GetSettings(partJoinInfo, !isStartJoin);
            }

            return null;
        }

        private static CornerConnectionSettings GetCorner(CornerConnectionSet set, PartJoinInfo partJoinInfo, bool isInnerCorner)
        {
            if (isInnerCorner)
            {
                return partJoinInfo.IsExterior ? set.InnerCornerOuterSheatingSettings : set.InnerCornerInnerSheatingSettings;
            }

            return partJoinInfo.IsExterior ? set.OuterCornerOuterSheatingSettings : set.OuterCornerInnerSheatingSettings;
        }
    }
}
