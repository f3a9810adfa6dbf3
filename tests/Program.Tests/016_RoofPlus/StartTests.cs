using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.RoofPlus;
using EltaTo.Revit.RoofPlus.Applications;
using EltaTo.Revit.RoofPlus.Commands;
using EltaTo.Revit.SmartTags.Commands;
using EltaTo.Revit.SmartTags.QuickMenu;
using Xunit;

namespace Program.Tests._016
{
    public class StartTests
    {
        [Fact]
        public void The_start_builds_the_ribbon_of_the_roof_commands()
        {
            var application = new UIControlledApplication();

            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));

            var panels = application.TabNames.SelectMany(tab => application.GetRibbonPanels(tab)).ToList();
            Assert.NotEmpty(panels);
            Assert.All(panels, panel => Assert.NotEmpty(panel.GetItems()));
        }

        [Fact]
        public void A_command_stops_at_the_licence_refusal_and_behind_the_check_its_start_runs()
        {
            var doc = new Document();
            var view = new View(doc);
            doc.ActiveView = view;
            var tag = new IndependentTag(doc) { OwnerViewId = view.Id };
            new ViewTagGroupsPersister(view).SaveTagInstancesGroup(new TaggingConfiguration { Name = "Beams" },
                new List<ElementInDocument>(), new List<ViewTagInstance> { new ViewTagInstance(tag) });
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };

            string message = null;
            new cSmartTaggingConfiguration().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            Assert.True(SmartTagsAsyncMainViewVM.Disposed);
            new Core(uiApp, new DeleteTagsInView(), "Delete tags").Start();
            Assert.NotNull(doc.GetElement(tag.Id));

            var core = new Core(uiApp, new DeleteTagsInView(), "Delete tags");
            core.StartProtected();
            Assert.Equal(Result.Succeeded, core.Result);
            Assert.Null(doc.GetElement(tag.Id));
        }
    }
}
