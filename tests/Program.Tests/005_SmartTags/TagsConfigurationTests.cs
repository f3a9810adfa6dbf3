using System;
using System.IO;
using System.Linq;
using EltaTo.Repository.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using EltaTo.Revit.SmartTags.ConfigWindows;
using Program.Tests._019;
using Xunit;

namespace Program.Tests._005
{
    [Collection(AppDomainSettingsCollection.Name)]
    public class TagsConfigurationTests : IDisposable
    {
        private readonly SmartTagsModel model = new SmartTagsModel();

        public void Dispose() => model.Dispose();

        [Fact]
        public void A_saved_configuration_is_read_back_with_its_tag_types_and_positions_from_its_file()
        {
            TaggingConfiguration beams = model.Beams();
            TaggingRepository.GetRepository().Save(beams);

            var manager = new TaggingConfigRepositoryManager();
            manager.ReLoad();

            DeserializedObjectFromFile<TaggingConfiguration> read = Assert.Single(manager.Configurations);
            Assert.True(File.Exists(read.FileName));
            Assert.Equal(beams.ID, read.Item.ID);
            TaggingDetails[] details = Assert.Single(read.Item.TaggingRules).TaggingDetails;
            Assert.Equal(new[] { model.AlongTag.UniqueId, model.AcrossTag.UniqueId }, details.Select(d => d.TaggingTemplate.TaggingGUID.GUID));
            Assert.Equal(TagginRulePositionVertical.Up, details[0].PreferredPosition.TagginRulePositionVertical);
            Assert.Equal(TagginRulePositionHorizontal.Right, details[1].PreferredPosition.TagginRulePositionHorizontal);
        }
    }
}
