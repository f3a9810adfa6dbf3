using Autodesk.Revit.DB;
using EltaTo.SplitExtentions.Persistance;
using Xunit;

namespace Program.Tests.SplitExtentions
{
    /// <summary>
    /// SplitSettings holds a WPF paragraph, which Mono cannot load; its copy is not run here.
    /// </summary>
    public class OffsetSplitSettingsTests
    {
        [Fact]
        public void Offset_defaults_follow_the_unit_system_and_survive_a_copy()
        {
            Assert.Equal(600 / 304.8, new OffsetSplitSettings(DisplayUnit.METRIC).Offset, 9);
            Assert.Equal(2.0, new OffsetSplitSettings(DisplayUnit.IMPERIAL).Offset);
            Assert.Equal(3.25, new OffsetSplitSettings(DisplayUnit.METRIC) { Offset = 3.25 }.Dupblicate().Offset);
        }
    }
}
