using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using Xunit;

namespace Program.Tests._017
{
    public class CncExportConfigurationTests
    {
        [Fact]
        public void ANewExportConfigurationNamesEachLayersElementsByItsMarkOrMaterial()
        {
            var naming = ElementIdNameConfig.InitNew();

            Assert.Equal(ElementIdNameType.CNCMark, naming.GetIdNameType(HostNamingLayerType.MainFrame));
            Assert.Equal(ElementIdNameType.CNCMark, naming.GetIdNameType(HostNamingLayerType.SecondaryFrame));
            Assert.Equal(ElementIdNameType.FMSortMark, naming.GetIdNameType(HostNamingLayerType.Sheeting));
            Assert.Equal(ElementIdNameType.MaterialName, naming.GetIdNameType(HostNamingLayerType.Membrane));
            Assert.Equal(ElementIdNameType.None, naming.GetIdNameType(HostNamingLayerType.Panel));
            Assert.Equal("Main Frame", naming.ConfigItems[0].LayerTypeCaption);
        }

        [Fact]
        public void NailersAreMarkedOnTheSidesTheirLayerRunsAlongAtTheirNumberedPositions()
        {
            var marking = NailersMarkingConfig.InitNew();
            var vertical = marking.ConfigItems[0];
            var horizontal = marking.ConfigItems[1];

            Assert.Equal(new[] { "1", "2" }, new[] { vertical.MarkingLayerTypePosition, horizontal.MarkingLayerTypePosition });
            Assert.True(vertical.Perform && horizontal.Perform);
            Assert.Equal(1121, vertical.ControlCode);
            Assert.Equal(new[] { NailerMarkingSide.Both, NailerMarkingSide.Left, NailerMarkingSide.Right }, vertical.AvailableMarkingSides.ToArray());
            Assert.Equal(new[] { NailerMarkingSide.Both, NailerMarkingSide.Bottom, NailerMarkingSide.Top }, horizontal.AvailableMarkingSides.ToArray());
            Assert.Equal("-", ((MarkingLayerType)7).GetPossition());
        }
    }
}
