/*
 * Two tests of the clean-up jobs for smart dimensions and smart tags. The first sets the
 * app-domain product keys and a configurations folder under AppData. It then dimensions one beam
 * through ApplyDimensionElements with a one-rule configuration, so that dimensions and a dimension
 * group exist. Next it runs cSDimDeleteDimensionsInView and checks that both are gone. The second
 * test stores a tag group in the active view through ViewTagGroupsPersister and runs
 * DeleteTagsInView as a command object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.Common.Selectors;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags.Commands;
using EltaTo.Utilities.AppDomainUtils;
using Program.Tests.Utilities;
using Xunit;
using ElementViewType = EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType;

namespace Program.Tests.RoofPlus
{
    /// <summary>The smart dimensions and smart tags jobs as the roof commands' core runs them.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class SmartCommandsTests : RoofPlusCommands
    {
        private int DimensionsInDocument() => new FilteredElementCollector(Doc).OfClass(typeof(Dimension)).Count();

        [Fact]
        public void The_smart_dimensions_command_deletes_the_dimension_groups_of_the_view_and_their_dimensions()
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductG51", "ProgramTests");
            ConfigAppDomain.SetValue("ApplicationData_SubProductG51", "Sub");
            // Directory.CreateDirectory also returns a folder that already exists, so a repeated
            // run does not fail here.
            var configurations = Directory.CreateDirectory(Path.Combine(AppData, "Configurations")).FullName;
            var beam = new FamilyInstance(Doc)
            {
                Category = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming),
                Location = new LocationCurve(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(4, 0, 0))),
            };
            // One rule for the structural framing category in horizontal views. Measuring is
            // switched on for its horizontal details so the beam gets dimensioned.
            var rule = new MeasureRule(new[] { ElementViewType.Horizontal }) { Category = (long)BuiltInCategory.OST_StructuralFraming };
            rule.MeasureDetails[0].HorizontalDetails.Measure = true;
            var config = new MeasureConfiguration { Name = "Beams" };
            config.Rules.Add(rule);
            // The selector is built on the active UI document, whose selection is set here to the
            // beam alone.
            UiApp.ActiveUIDocument.Selection.SetElementIds(new[] { beam.Id });
            new ApplyDimensionElements(new ElementsSelectorFromSelection(UiApp.ActiveUIDocument), true, configurations, config).Start(UiApp);
            // Makes sure there are dimensions first; otherwise the later check of zero would pass
            // with nothing deleted.
            Assert.NotEqual(0, DimensionsInDocument());

            Assert.Equal(Result.Succeeded, RunSmartDimensions("cSDimDeleteDimensionsInView"));

            // A new provider over the same configurations folder reads the groups back and must
            // find none.
            Assert.Empty(ItemsProviderFactory.Create(UiApp, configurations).DimensionGroupRepository.Get());
            Assert.Equal(0, DimensionsInDocument());
        }

        [Fact]
        public void A_smart_tags_start_run_by_the_roof_core_deletes_the_tag_groups_of_the_view_with_their_tags()
        {
            var view = Doc.ActiveView;
            var tag = new IndependentTag(Doc) { OwnerViewId = view.Id };
            // Saves one group named Rafters. It holds one element reference, the element's id
            // value and the document path, and the tag itself.
            new ViewTagGroupsPersister(view).SaveTagInstancesGroup(
                new TaggingConfiguration { Name = "Rafters" },
                new List<ElementInDocument> { new ElementInDocument(new FamilyInstance(Doc).Id.Value, Doc.PathName) },
                new List<ViewTagInstance> { new ViewTagInstance(tag) });

            // The command is run as an object with a title rather than by command name.
            Assert.Equal(Result.Succeeded, Run(new DeleteTagsInView(), "Delete tags in view"));

            Assert.Null(Doc.GetElement(tag.Id));
            // A fresh persister over the same view finds no groups, so the removal was stored with
            // the view and not only held in memory.
            Assert.Empty(new ViewTagGroupsPersister(view).Get());
        }
    }
}
