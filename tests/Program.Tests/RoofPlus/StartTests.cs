/*
 * Runs StartUp.OnStartup on a new UIControlledApplication and checks that it succeeds and builds
 * ribbon content. There must be at least one panel across all tabs, and every panel must hold at
 * least one item. No document is involved, so the class has no collection and no command base.
 */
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

namespace Program.Tests.RoofPlus
{
    public class StartTests
    {
        [Fact]
        public void The_start_builds_the_ribbon_of_the_roof_commands()
        {
            var application = new UIControlledApplication();

            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));

            var panels = application.TabNames.SelectMany(tab => application.GetRibbonPanels(tab)).ToList();
            // Needed because Assert.All on an empty list would pass with no panels at all.
            Assert.NotEmpty(panels);
            Assert.All(panels, panel => Assert.NotEmpty(panel.GetItems()));
        }
    }
}
