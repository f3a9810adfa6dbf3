/*
 * Checks the commands that tag selected elements or a whole view's elements, and the tag updater,
 * each on a SmartTagsModel of its own. TagSelectedElements finds its configuration in the tagging
 * repository, so tests that expect tags save one there first. ApplyTagElements is handed the
 * configuration directly, and SmartTagsCreator is given one by id. After a run, the tests count
 * the model's tags and read the groups the view stores, which hold a configuration id, the
 * elements taken and the tag ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags.Commands;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.SmartTags
{
    /// <summary>The tagging starts: the selected elements tagged, and a whole view's elements tagged.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class TaggingStartsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets its own model.
        /// </summary>
        private readonly SmartTagsModel model = new SmartTagsModel();

        /// <summary>
        /// Clears the app domain settings the model set and disposes its folders.
        /// </summary>
        public void Dispose() => model.Dispose();

        [Fact]
        public void Selected_beams_get_the_tag_type_and_position_their_direction_calls_for()
        {
            TaggingConfiguration beams = model.Beams();
            TaggingRepository.GetRepository().Save(beams);
            FamilyInstance along = model.Beam(new XYZ(0, 0, 0), new XYZ(4, 0, 0));
            FamilyInstance across = model.Beam(new XYZ(10, 0, 0), new XYZ(10, 4, 0));
            // Left out of the selection, so it must stay untagged.
            model.Beam(new XYZ(0, 8, 0), new XYZ(4, 8, 0));
            model.UiApp.ActiveUIDocument.Selection.SetElementIds(new[] { along.Id, across.Id });

            Assert.Equal(Result.Succeeded, new TagSelectedElements().Start(model.UiApp));

            // Two tags, one for each selected beam; the third beam gets none.
            Assert.Equal(2, model.Tags().Count);
            // Pushed off the beam by half the label: up for the along tag, to the right for the across one.
            Assert.True(new XYZ(2, 0.25, 0).IsAlmostEqualTo(model.TagOfType(model.AlongTag).TagHeadPosition));
            // The along beam's middle (2, 0) goes up half the 0.5 label height to (2, 0.25); the
            // across beam's middle (10, 2) goes right half the 2 wide label to (11, 2).
            Assert.True(new XYZ(11, 2, 0).IsAlmostEqualTo(model.TagOfType(model.AcrossTag).TagHeadPosition));
            var group = Assert.Single(new ViewTagGroupsPersister(model.View).Get());
            Assert.Equal(beams.ID, group.ConfigID);
            // The group lists the selected elements in selection order.
            Assert.Equal(new[] { along.Id.Value, across.Id.Value }, group.ElementsInDocument.Select(e => e.ElementId));
        }

        [Fact]
        public void The_view_s_elements_are_tagged_and_a_second_run_replaces_the_first_leaving_untaken_elements_untagged()
        {
            TaggingConfiguration beams = model.Beams();
            model.Beam(new XYZ(0, 0, 0), new XYZ(4, 0, 0));
            // Runs on a slant, neither with the view's right nor its up, so the rule takes it for
            // neither tag.
            model.Beam(new XYZ(0, 5, 0), new XYZ(3, 8, 0));
            new Wall(model.Doc)
            {
                // A wall is not structural framing, so the rule does not take it.
                Category = Category.GetCategory(model.Doc, BuiltInCategory.OST_Walls),
                Location = new LocationCurve(Line.CreateBound(new XYZ(0, -5, 0), new XYZ(4, -5, 0))),
            };

            // The configuration is handed in directly and is never saved.
            Assert.Equal(Result.Succeeded, new ApplyTagElements(beams).Start(model.UiApp));
            Assert.Equal(Result.Succeeded, new ApplyTagElements(beams).Start(model.UiApp));

            // Still one tag, so the second run replaced the first tag rather than adding one.
            IndependentTag tag = Assert.Single(model.Tags());
            Assert.Equal(model.AlongTag.Id, tag.GetTypeId());
            // The view keeps one group, and its Dimensions list holds the id of that one tag.
            Assert.Equal(tag.Id.Value, Assert.Single(Assert.Single(new ViewTagGroupsPersister(model.View).Get()).Dimensions));
        }

        [Fact]
        public void Tagging_views_from_a_view_configuration_call_keeps_the_preset_configuration_and_runs_without_a_ui_application()
        {
            TaggingConfiguration beams = model.Beams();
            TaggingRepository.GetRepository().Save(beams);
            // A second saved configuration, so the creator has to use the one set on it.
            TaggingRepository.GetRepository().Save(new TaggingConfiguration { Name = "Nothing", TaggingRules = new List<TaggingRule>() });
            model.Beam(new XYZ(0, 0, 0), new XYZ(4, 0, 0));
            var views = new List<View> { model.View };

            var creator = new SmartTagsCreator();
            // Fixes the configuration by id before any view is tagged.
            creator.SetTaggingConfiguration(beams.ID);
            creator.AddSmartTagsFromViewConfig(views, null, null, model.UiApp);

            Assert.Equal(model.AlongTag.Id, Assert.Single(model.Tags()).GetTypeId());

            // The same call again, this time without a UI application.
            creator.AddSmartTagsFromViewConfig(views, null, null);

            // The second call adds a tag of the same type rather than replacing the first, so two
            // along tags stand on the one beam.
            Assert.Equal(new[] { model.AlongTag.Id, model.AlongTag.Id }, model.Tags().Select(t => t.GetTypeId()));
        }

        [Fact]
        public void Elements_given_with_their_parts_for_two_views_are_taken_once_in_each_view_and_the_given_list_is_kept()
        {
            TaggingConfiguration beams = model.Beams();
            TaggingRepository.GetRepository().Save(beams);
            FamilyInstance beam = model.Beam(new XYZ(0, 0, 0), new XYZ(4, 0, 0));
            FamilyInstance part = model.Beam(new XYZ(0, 5, 0), new XYZ(4, 5, 0));
            var elements = new List<Element> { beam };

            var creator = new SmartTagsCreator();
            // Two views: the model's own view and a new one in the same document.
            creator.FindElementsToTagAndTag(new List<View> { model.View, new View(model.Doc) }, null, null, model.UiApp.ActiveUIDocument,
                elements, new List<Element> { part });

            // Each view takes the beam and then the part, so both appear twice, once for each
            // view.
            Assert.Equal(new[] { beam.Id, part.Id, beam.Id, part.Id }, creator.GetTaggedElements().Select(e => e.Id));
            // The caller's list still holds the beam alone, because the parts were not added to
            // it.
            Assert.Equal(new Element[] { beam }, elements);
        }

        [Fact]
        public void Tagging_the_selected_elements_with_no_configuration_saved_tags_nothing()
        {
            FamilyInstance beam = model.Beam(new XYZ(0, 0, 0), new XYZ(4, 0, 0));
            model.UiApp.ActiveUIDocument.Selection.SetElementIds(new[] { beam.Id });

            // The command succeeds even with no configuration to tag by.
            Assert.Equal(Result.Succeeded, new TagSelectedElements().Start(model.UiApp));

            Assert.Empty(model.Tags());
        }

        [Fact]
        public void Updating_the_view_s_tags_tags_each_saved_group_once()
        {
            TaggingConfiguration beams = model.Beams();
            TaggingRepository.GetRepository().Save(beams);
            foreach (FamilyInstance beam in new[] { model.Beam(new XYZ(0, 0, 0), new XYZ(4, 0, 0)), model.Beam(new XYZ(0, 5, 0), new XYZ(4, 5, 0)) })
            {
                model.UiApp.ActiveUIDocument.Selection.SetElementIds(new[] { beam.Id });
                // Each beam is tagged in a run of its own, making one group each.
                new TagSelectedElements().Start(model.UiApp);
            }

            TagsUpdater.UpdateTags(model.UiApp);

            // Each of the two groups was tagged once more in place, so neither the tags nor the
            // groups doubled.
            Assert.Equal(2, model.Tags().Count);
            Assert.Equal(2, new ViewTagGroupsPersister(model.View).Get().Count);
        }

        [Fact]
        public void Updating_the_selected_tags_with_nothing_selected_and_the_pick_cancelled_changes_nothing()
        {
            TaggingConfiguration beams = model.Beams();
            TaggingRepository.GetRepository().Save(beams);
            model.Beam(new XYZ(0, 0, 0), new XYZ(4, 0, 0));
            Assert.Equal(Result.Succeeded, new ApplyTagElements(beams).Start(model.UiApp));
            // With nothing selected, the updater falls back to a pick, and no pick is queued.
            model.UiApp.ActiveUIDocument.Selection.SetElementIds(new ElementId[0]);

            TagsUpdater.UpdateTags(model.UiApp, true);

            IndependentTag tag = Assert.Single(model.Tags());
            // The one tag and its one group stay as they were.
            Assert.Equal(tag.Id.Value, Assert.Single(Assert.Single(new ViewTagGroupsPersister(model.View).Get()).Dimensions));
        }
    }
}
