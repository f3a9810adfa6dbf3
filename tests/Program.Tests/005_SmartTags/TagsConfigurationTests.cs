using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags;
using Xunit;

namespace Program.Tests._005
{
    public class TagsConfigurationTests
    {
        [Fact]
        public void A_tagging_configuration_saved_in_the_document_s_folder_is_read_back_with_its_rules()
        {
            SmartTagsInitializer.SetTaggingConfigPath(new Document());

            var configuration = new TaggingConfiguration
            {
                Name = "Walls and beams",
                TaggingRules = new List<TaggingRule>
                {
                    new TaggingRule(new[] { ElementViewType.Plan }, (long)BuiltInCategory.OST_Walls),
                    new TaggingRule(new[] { ElementViewType.Plan, ElementViewType.Section }, (long)BuiltInCategory.OST_StructuralFraming),
                }
            };
            TaggingRepository.GetRepository().Save(configuration);

            var read = TaggingRepository.GetTaggingConfigs().Single(c => c.ID == configuration.ID);
            Assert.Equal("Walls and beams", read.Name);
            Assert.Equal(configuration.TaggingRules.Select(r => r.Category), read.TaggingRules.Select(r => r.Category));
            Assert.EndsWith("Metric", TaggingRepository.RepositoryPath);
        }
    }
}
