using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags;
using Xunit;

namespace Program.Tests._005
{
    public class TagsConfigurationTests
    {
        [Fact]
        public void A_tagging_configuration_saved_after_the_smart_tags_start_is_read_back_with_its_rules()
        {
            var doc = new Document();
            doc.ActiveView = new View(doc);
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            SmartTagsInitializer.PrepareSmartTags(uiApp, true);

            var configuration = TaggingConfiguration.CreateDefault("Walls and beams");
            TaggingRepository.GetRepository().Save(configuration);

            var read = TaggingRepository.GetTaggingConfigs().Single(c => c.ID == configuration.ID);
            Assert.Equal("Walls and beams", read.Name);
            Assert.Equal(configuration.TaggingRules.Select(r => r.Category), read.TaggingRules.Select(r => r.Category));
            Assert.EndsWith("Metric", TaggingRepository.RepositoryPath);
        }
    }
}
