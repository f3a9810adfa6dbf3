/*
 * Checks how WallJoinType values are classified: L, butt-L, F and free kinds, group captions,
 * module codes, interior/exterior symbols and mirror matching.
 */
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class WallJoinTypeTests
    {
        [Fact]
        public void ButtLJoinsAreFreeJoinsAndNotLJoins()
        {
            Assert.True(WallJoinType.LI.IsLJoin());
            // FLI counts as a butt-L join and a free join, not as an L join.
            Assert.False(WallJoinType.FLI.IsLJoin());
            Assert.True(WallJoinType.FLI.IsButtLJoin());
            Assert.True(WallJoinType.FLE.IsFJoin());
            Assert.True(WallJoinType.VFE.IsAnyKindOfFreeJoin());
            Assert.False(WallJoinType.V.IsAnyKindOfFreeJoin());
            Assert.Equal("Free", WallJoinTypeUtils.GetJoinGroupString(WallJoinType.FLI));
            Assert.Equal("L-Connections", WallJoinTypeUtils.GetJoinGroupString(WallJoinType.L));
            Assert.Equal("V-Connections", WallJoinTypeUtils.GetJoinGroupString(WallJoinType.VI));
            // None has no group caption and, below, no module code.
            Assert.Equal(string.Empty, WallJoinTypeUtils.GetJoinGroupString(WallJoinType.None));
        }

        [Fact]
        public void JoinsAreMarkedByTheirModuleCodeAndSideAndMatchTheirMirror()
        {
            Assert.Equal("VLO", WallJoinType.V.GetFmModule());
            Assert.Equal("VLI", WallJoinType.VI.GetFmModule());
            Assert.Equal("BI", WallJoinType.FLI.GetFmModule());
            Assert.Equal(string.Empty, WallJoinType.None.GetFmModule());
            // L is expected to give "I" and LI to give "E".
            Assert.Equal("I", WallJoinType.L.GetInternalExternalSymbol());
            Assert.Equal("E", WallJoinType.LI.GetInternalExternalSymbol());
            // F matches its mirror FTS but not itself, while L matches itself.
            Assert.True(WallJoinType.F.IsMirroredEqual(WallJoinType.FTS));
            Assert.False(WallJoinType.F.IsMirroredEqual(WallJoinType.F));
            Assert.True(WallJoinType.L.IsMirroredEqual(WallJoinType.L));
        }
    }
}
