using System;
using System.IO;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.AppDomainUtils;
using Xunit;

namespace Program.Tests._017
{
    /// <summary>The framing configurations kept as files and found again for the layers of wall types.</summary>
    public class FramingConfigurationFilesTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "framing" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void A_saved_configuration_is_read_back_and_a_layer_finds_it_by_its_id_else_by_its_name()
        {
            Directory.CreateDirectory(folder);
            var config = new FrameConfigurationInfo("Exterior 2x6");
            config.WindowOpeningsRanges.BearingWalls.Ranges.First().To = 4;
            ApplicationData.SerializeXmlWithPath(config, Path.Combine(folder, "Exterior 2x6.xml"));

            var read = FrameConfigurationInfo.Deserialize(Path.Combine(folder, "Exterior 2x6.xml"));
            var repository = new WallPlusConfigRepository(folder);

            Assert.Equal(config.GUID, read.GUID);
            Assert.Equal(4, read.WindowOpeningsRanges.BearingWalls.Ranges.First().To);
            Assert.Null(FrameConfigurationInfo.Deserialize(Path.Combine(folder, "missing.xml")));
            Assert.Equal(config.GUID, repository.GetConfiguration(new HostObjectLayerConfigVM { ConfigurationGUID = config.GUID, ConfigurationName = "Renamed" }).GUID);
            Assert.Equal(config.GUID, repository.GetConfiguration(new HostObjectLayerConfigVM { ConfigurationName = "Exterior 2x6" }).GUID);
            Assert.Null(repository.GetConfiguration(new HostObjectLayerConfigVM { ConfigurationName = "Interior" }));
        }
    }
}
