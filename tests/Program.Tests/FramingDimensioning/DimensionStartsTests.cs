/*
 * Drives the dimensioning command starts against an in-memory document with one structural framing
 * beam along X in a plan view. Each start is given the configurations folder. The dimension
 * groups, saved configurations and app settings they write are read back through a fresh
 * ItemsProvider and compared with the Dimension elements in the document. Most tests select the
 * beam, apply the fixture's configuration, then run another start on the result.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.Common.Selectors;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using EltaTo.Utilities.AppDomainUtils;
using Program.Tests.Utilities;
using Xunit;
using ElementViewType = EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType;

namespace Program.Tests.FramingDimensioning
{
    /// <summary>The smart dimensions' starts on a beam in a plan view, with the configurations in a folder of their own.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class DimensionStartsTests : UserFolders
    {
        /// <summary>
        /// A Configurations folder under appData, created in the constructor and handed to every
        /// start and provider.
        /// </summary>
        private readonly string configurations;
        private readonly Document doc = new Document();
        private readonly UIApplication uiApp;
        private readonly FamilyInstance beam;
        /// <summary>
        /// Passed straight to ApplyDimensionElements; it is in the folder only in tests that save
        /// it first.
        /// </summary>
        private readonly MeasureConfiguration config = new MeasureConfiguration { Name = "Beams" };

        public DimensionStartsTests()
        {
            configurations = Directory.CreateDirectory(Path.Combine(appData, "Configurations")).FullName;
            doc.ActiveView = new View(doc);
            beam = new FamilyInstance(doc)
            {
                Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming),
                Location = new LocationCurve(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(4, 0, 0))),
            };
            // One horizontal measure for the structural framing category, the beam's category,
            // with its horizontal details switched on.
            var rule = new MeasureRule(new[] { ElementViewType.Horizontal }) { Category = (long)BuiltInCategory.OST_StructuralFraming };
            rule.MeasureDetails[0].HorizontalDetails.Measure = true;
            config.Rules.Add(rule);
            // The active UIDocument carries the selection that the starts read.
            uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
        }

        /// <summary>
        /// Built anew on each call, so every read reflects what the starts have written since.
        /// </summary>
        private ItemsProvider Items() => ItemsProviderFactory.Create(uiApp, configurations);

        /// <summary>
        /// Applies the fixture's configuration to whatever is currently selected.
        /// </summary>
        private Result Apply() =>
            new ApplyDimensionElements(new ElementsSelectorFromSelection(uiApp.ActiveUIDocument), true, configurations, config).Start(uiApp);

        private int DimensionsInDocument() => new FilteredElementCollector(doc).OfClass(typeof(Dimension)).Count();

        /// <summary>
        /// Looks a dimension up by its stored id; its curve is cast to Line, so a dimension with
        /// another kind of curve would throw.
        /// </summary>
        private double DimensionLineY(long id) => ((Line)((Dimension)doc.GetElement(new ElementId(id))).Curve).Origin.Y;

        private void Select(params ElementId[] ids) => uiApp.ActiveUIDocument.Selection.SetElementIds(ids);

        /// <summary>
        /// An empty reference array gives a dimension tied to no element and to no group, which
        /// stands for one drawn by hand.
        /// </summary>
        private Dimension DimensionNotMadeByTheAddIn() =>
            doc.Create.NewDimension(doc.ActiveView, Line.CreateBound(XYZ.Zero, new XYZ(1, 0, 0)), new ReferenceArray());

        /// <summary>The start's result and what the host's message dialogs told the user meanwhile.</summary>
        private (Result, string) StartTelling(ICommandStart start)
        {
            // Console output is redirected so the test can read the messages; the finally block
            // puts the original writer back even if the start throws.
            var console = Console.Out;
            var told = new StringWriter();
            Console.SetOut(told);
            try
            {
                return (start.Start(uiApp), told.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void Selected_elements_are_dimensioned_by_the_configuration_and_a_second_run_replaces_the_first()
        {
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { beam.Id });

            Assert.Equal(Result.Succeeded, Apply());
            // The first group is kept only for its ID.
            var first = Items().DimensionGroupRepository.Get().Single();
            Assert.Equal(Result.Succeeded, Apply());

            var group = Items().DimensionGroupRepository.Get().Single();
            // A single group with a new ID shows that the second run replaced the first rather
            // than adding to it.
            Assert.NotEqual(first.ID, group.ID);
            Assert.Equal(config.ID, group.ConfigID);
            Assert.Equal(new[] { beam.Id.Value }, group.ElementsInDocument.Select(e => e.ElementId));
            // No dimensions from the first run remain in the document.
            Assert.Equal(group.Dimensions.Count, DimensionsInDocument());
            Assert.NotEmpty(group.Dimensions);
            // Applying also records this configuration as the last used one in the app settings.
            Assert.Equal(config.ID, Items().AppSettingsRepository.Get().Single().LastUsedConfiguration);
        }

        [Fact]
        public void Dimensions_are_updated_after_the_element_moves_and_then_deleted_from_the_view()
        {
            // Saved so the update start can find the configuration the group refers to.
            Items().MeasureConfigRepository.Save(config);
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { beam.Id });
            Apply();
            var before = Items().DimensionGroupRepository.Get().Single();
            // Moving the beam 2 along Y leaves the stored dimensions out of date.
            beam.Location = new LocationCurve(Line.CreateBound(new XYZ(0, 2, 0), new XYZ(6, 2, 0)));

            Assert.Equal(Result.Succeeded, new UpdateDimensionsInView(configurations).Start(uiApp));

            var after = Items().DimensionGroupRepository.Get().Single();
            // Updating rebuilds the group under a new ID, and there is still only one group.
            Assert.NotEqual(before.ID, after.ID);
            Assert.Equal(after.Dimensions.Count, DimensionsInDocument());

            Assert.Equal(Result.Succeeded, new DeleteDimensionsInView(configurations).Start(uiApp));
            Assert.Empty(Items().DimensionGroupRepository.Get());
            Assert.Equal(0, DimensionsInDocument());
        }

        [Fact]
        public void A_start_with_nothing_selected_changes_nothing()
        {
            // With nothing selected, Apply reports Failed while the other starts report Cancelled.
            Assert.Equal(Result.Failed, Apply());
            Assert.Equal(Result.Cancelled, new DimensionElement(configurations).Start(uiApp));
            Assert.Equal(Result.Cancelled, new DeleteDimensions(configurations).Start(uiApp));
            Assert.Equal(Result.Cancelled, new UpdateDimensions(configurations).Start(uiApp));
            Assert.Equal(Result.Cancelled, new ModifyDimensions(configurations).Start(uiApp));

            Assert.Empty(Items().DimensionGroupRepository.Get());
            Assert.Equal(0, DimensionsInDocument());
        }

        [Fact]
        public void A_picked_dimension_is_updated_after_the_element_moves_and_deleted_with_its_group_but_not_one_made_by_hand()
        {
            Items().MeasureConfigRepository.Save(config);
            Select(beam.Id);
            Apply();
            var before = Items().DimensionGroupRepository.Get().Single();
            double lineBefore = DimensionLineY(before.Dimensions[0]);
            beam.Location = new LocationCurve(Line.CreateBound(new XYZ(0, 2, 0), new XYZ(6, 2, 0)));
            Select(new ElementId(before.Dimensions[0]));

            Assert.Equal(Result.Succeeded, new UpdateDimensions(configurations).Start(uiApp));
            var after = Items().DimensionGroupRepository.Get().Single();
            Assert.NotEqual(before.ID, after.ID);
            // The beam moved from Y 0 to Y 2, so the updated dimension line is 2 higher, compared
            // to six decimals.
            Assert.Equal(lineBefore + 2, DimensionLineY(after.Dimensions[0]), 6);

            var byHand = DimensionNotMadeByTheAddIn();
            Select(byHand.Id);
            // A dimension that belongs to no group is refused and left in place.
            Assert.Equal(Result.Cancelled, new DeleteDimensions(configurations).Start(uiApp));
            Select(new ElementId(after.Dimensions[0]));
            Assert.Equal(Result.Succeeded, new DeleteDimensions(configurations).Start(uiApp));

            Assert.Empty(Items().DimensionGroupRepository.Get());
            // The group's dimensions are gone and only the hand-made one remains.
            Assert.Same(byHand, new FilteredElementCollector(doc).OfClass(typeof(Dimension)).Single());
        }

        [Fact]
        public void Modifying_a_dimension_stops_and_says_so_without_a_group_or_when_its_configuration_is_gone()
        {
            Select(DimensionNotMadeByTheAddIn().Id);
            var (result, told) = StartTelling(new ModifyDimensions(configurations));
            Assert.Equal(Result.Failed, result);
            // The message text is what the start wrote to the console while StartTelling was
            // capturing it.
            Assert.Contains("The dimension does not have any configuration.", told);

            // The configuration was applied without being kept in the folder.
            Select(beam.Id);
            Apply();
            var group = Items().DimensionGroupRepository.Get().Single();
            Select(new ElementId(group.Dimensions[0]));
            (result, told) = StartTelling(new ModifyDimensions(configurations));
            // With a group but no saved configuration, the start cancels and the group's
            // dimensions stay as they were.
            Assert.Equal(Result.Cancelled, result);
            Assert.Contains("The configuration was not found.", told);
            Assert.Equal(group.Dimensions, Items().DimensionGroupRepository.Get().Single().Dimensions);
        }

        [Fact]
        public void The_configurations_window_lists_the_folders_configurations_on_the_last_one_applied()
        {
            Items().MeasureConfigRepository.Save(new MeasureConfiguration { Name = "All members" });
            Items().MeasureConfigRepository.Save(config);
            Select(beam.Id);
            Apply();

            // The choice the configurations window is built on (MainTreeViewModelProvider.Provide).
            var items = Items();
            // Built from the provider's configuration repository and collection provider, as the
            // window builds it.
            var selection = new TreeConfigurationSelectionViewModel(items.MeasureConfigRepository, items.MeasureConfigCollectionProvider);

            Assert.Equal(new[] { "All members", "Beams" }, selection.MeasureConfigurations.Select(c => c.Name).OrderBy(n => n));
            // The selection starts on the configuration that was applied last.
            Assert.Equal(config.ID, selection.SelectedMeasureConfiguration.Model.ID);
        }
    }
}
