/*
 * Round-trips tagging configurations through their files and checks a filter row's lookup. Each
 * test saves a configuration through the repository singleton, then reloads it with a new
 * TaggingConfigRepositoryManager and inspects what comes back. One test checks that tag types and
 * preferred positions survive. Another checks that a tagged rule of the old point-based group is
 * dropped when the point-based group also has one. The last builds a wall filter row from a
 * repository and checks which filter it selects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Repository.Common;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.SmartTags.ConfigWindows;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.SmartTags
{
    [Collection(AppDomainSettingsCollection.Name)]
    public class TagsConfigurationTests : IDisposable
    {
        /// <summary>
        /// xUnit creates the class anew for each test, so every test gets its own model, and
        /// Dispose releases it afterwards.
        /// </summary>
        private readonly SmartTagsModel model = new SmartTagsModel();

        public void Dispose() => model.Dispose();

        [Fact]
        public void A_saved_configuration_is_read_back_with_its_tag_types_and_positions_from_its_file()
        {
            TaggingConfiguration beams = model.Beams();
            TaggingRepository.GetRepository().Save(beams);

            var manager = new TaggingConfigRepositoryManager();
            // The manager is read only after ReLoad, so the configurations come from the saved
            // files.
            manager.ReLoad();

            // Assert.Single fails if the reload finds no configuration or more than one.
            DeserializedObjectFromFile<TaggingConfiguration> read = Assert.Single(manager.Configurations);
            Assert.True(File.Exists(read.FileName));
            Assert.Equal(beams.ID, read.Item.ID);
            TaggingDetails[] details = Assert.Single(read.Item.TaggingRules).TaggingDetails;
            // The details keep their saved order: the along tag first, then the across tag.
            Assert.Equal(new[] { model.AlongTag.UniqueId, model.AcrossTag.UniqueId }, details.Select(d => d.TaggingTemplate.TaggingGUID.GUID));
            Assert.Equal(TagginRulePositionVertical.Up, details[0].PreferredPosition.TagginRulePositionVertical);
            Assert.Equal(TagginRulePositionHorizontal.Right, details[1].PreferredPosition.TagginRulePositionHorizontal);
        }

        [Fact]
        public void A_tagged_rule_of_the_old_point_based_group_is_dropped_when_the_point_based_group_has_a_tagged_rule()
        {
            // As the configuration window does before its rules are read or saved.
            GLOBAL_SETTINGS.DocumentStatic = model.Doc;
            var pointBased = new TaggingRule(new[] { ElementViewType.FrontBack }, -1, (int)ViewRuleGroupId.PointBasedFaceBasedElements);
            var oldPointBased = new TaggingRule(new[] { ElementViewType.FrontBack }, -1, (int)ViewRuleGroupId.PointBasedNonHostedElements);
            foreach (var rule in new[] { pointBased, oldPointBased })
            {
                // Both rules get the same tag type, so both count as tagged.
                rule.TaggingDetails[0].TaggingTemplate.TaggingGUID = new GuidAndName(model.AlongTag.UniqueId, "Beam Tag : Along");
            }
            TaggingRepository.GetRepository().Save(new TaggingConfiguration { Name = "Points", TaggingRules = new List<TaggingRule> { pointBased, oldPointBased } });

            var manager = new TaggingConfigRepositoryManager();
            manager.ReLoad();

            // Only pointBased is left, so oldPointBased was removed during the reload.
            Assert.Equal(pointBased.ID, Assert.Single(Assert.Single(manager.Configurations).Item.TaggingRules).ID);
        }

        [Fact]
        public void A_filter_row_given_no_list_takes_the_filters_of_its_category_from_its_repository()
        {
            var doc = new Document();
            Program.Tests.BimCore.Model.ElementWith(doc, "Fire Rating", StorageType.String, "1h").Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls);
            long walls = (long)BuiltInCategory.OST_Walls;
            var repository = new AvailableParameterFiltersRepository(SmartDimensionsAvailableParametersProvider.Create(doc), doc);
            // Taking the last wall filter means a row that simply picked the first filter would
            // fail the check.
            var saved = repository.GetForCatagory(walls).Last();
            var row = new FilteringViewModelProxy(new PersistedFilterWithBooleanOperation { FilterByGuid = saved.Guid }, walls, true, repository);

            // Init fills CurrentFilter by matching the persisted FilterByGuid against the
            // repository's wall filters.
            row.Init();

            Assert.Equal(saved.Guid, row.CurrentFilter.Guid);
        }
    }
}
