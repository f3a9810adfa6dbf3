using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    /// <summary>
    /// What a part to modify lies on: its sheathing side and layer, and the joins at the start and
    /// the end of its wall. The configuration window shows only the settings such a part uses.
    /// </summary>
    public class PartLayerMetadata
    {
        public PartLayerMetadata(bool isExterior, bool isFirstLayer, WallJoinType startJoin, WallJoinType endJoin)
        {
            IsExterior = isExterior;
            IsFirstLayer = isFirstLayer;
            StartJoin = startJoin;
            EndJoin = endJoin;
        }

        public bool IsExterior { get; }

        public bool IsFirstLayer { get; }

        public WallJoinType StartJoin { get; }

        public WallJoinType EndJoin { get; }

        public bool IsPartOnWallWithLConnection() => AnyEnd(j => j.IsLOrLButt());

        public bool IsPartOnWallWithVConnection() => AnyEnd(j => j.IsVJoin());

        public bool IsPartOnWallWithTConnection() => AnyEnd(j => j.IsTJoin() || j.IsTButt());

        /// <summary>
        /// A free end of any kind: totally free, or free at the start or end (not the butt forms of
        /// L and T, which have their own settings).
        /// </summary>
        public bool IsPartOnWallWithAnyEndConnection() => AnyEnd(j => j.IsTotalyFreeEnd() || IsStartEndJoin(j));

        public bool IsPartOnWallWithStartOrEndConnection() => IsPartOnWallWithStartConnection() || IsPartOnWallWithEndConnection();

        public bool IsPartOnWallWithStartConnection() => IsStartEndJoin(StartJoin);

        public bool IsPartOnWallWithEndConnection() => IsStartEndJoin(EndJoin);

        public bool IsPartOnWallWithFreeStartConnection() => StartJoin.IsTotalyFreeEnd();

        public bool IsPartOnWallWithFreeEndConnection() => EndJoin.IsTotalyFreeEnd();

        public bool IsPartOnWallWithInnerCornerLConnection() => AnyEnd(j => j.IsLOrLButt() && j.IsInternalLJoins());

        public bool IsPartOnWallWithOuterCornerLConnection() => AnyEnd(j => j.IsLOrLButt() && !j.IsInternalLJoins());

        public bool IsPartOnWallWithInnerCornerVConnection() => AnyEnd(j => j.IsVJoin() && j.IsInternalVJoins());

        public bool IsPartOnWallWithOuterCornerVConnection() => AnyEnd(j => j.IsVJoin() && !j.IsInternalVJoins());

        public bool IsWallInnerCornerLConnectionWithButtEnd() => AnyEnd(j => j.IsButtLJoin() && j.IsInternalLJoins());

        public bool IsWallInnerCornerLConnectionWithLongEnd() => AnyEnd(j => j.IsLJoin() && j.IsInternalLJoins());

        public bool IsWallOuterCornerLConnectionWithButtEnd() => AnyEnd(j => j.IsButtLJoin() && !j.IsInternalLJoins());

        public bool IsWallOuterCornerLConnectionWithLongEnd() => AnyEnd(j => j.IsLJoin() && !j.IsInternalLJoins());

        public bool IsWallInnerCornerVConnectionWithButtEnd() => AnyEnd(j => j.IsFVJoin() && j.IsInternalVJoins());

        public bool IsWallInnerCornerVConnectionWithLongEnd() => AnyEnd(j => j.IsLVJoin() && j.IsInternalVJoins());

        public bool IsWallOuterCornerVConnectionWithButtEnd() => AnyEnd(j => j.IsFVJoin() && !j.IsInternalVJoins());

        public bool IsWallOuterCornerVConnectionWithLongEnd() => AnyEnd(j => j.IsLVJoin() && !j.IsInternalVJoins());

        public bool IsWallTConnectionWithButtEnd() => AnyEnd(j => j.IsTButt());

        public bool IsWallTConnectionWithLongEnd() => AnyEnd(j => j.IsTJoin());

        private bool AnyEnd(Func<WallJoinType, bool> predicate) => predicate(StartJoin) || predicate(EndJoin);

        /// <summary>
        /// The free joins that are neither totally free nor the butt forms of L and T.
        /// </summary>
        private static bool IsStartEndJoin(WallJoinType joinType)
        {
            return joinType.IsFJoin() && !joinType.IsTotalyFreeEnd() && !joinType.IsButtLJoin() && !joinType.IsTButt();
        }
    }
}
