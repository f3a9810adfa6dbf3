/*
 * Checks the add-in start and a refused command. OnStartup makes a single Roof Split ribbon panel
 * in a tab other than Add-Ins. cSplitRoof leaves the document unchanged when the licence check
 * fails.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.RoofSplit.Applications;
using EltaTo.RoofSplit.Commands;
using Xunit;

namespace Program.Tests.RoofSplit
{
    public class StartUpTests
    {
        /// <summary>The buttons' images are WPF images, which Mono can't load: the panel stays without buttons here.</summary>
        [Fact]
        public void The_start_reads_the_product_and_makes_its_ribbon_panel_in_the_products_tab()
        {
            var application = new UIControlledApplication();

            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));

            var panel = application.TabNames.SelectMany(t => application.GetRibbonPanels(t)).Single();
            Assert.Equal("Roof Split", panel.Title);
            // The tab that holds the panel must not be the Add-Ins tab.
            Assert.NotEqual(UIControlledApplication.AddInsTabName, application.TabNames.Single(t => application.GetRibbonPanels(t).Contains(panel)));
        }

        [Fact]
        public void A_command_stops_at_the_licence_refusal_and_changes_nothing()
        {
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var uiApp = RoofModel.Select(doc, roof);
            string message = "";

            // The licence is refused in this test setting, so neither a layout curve nor a host
            // record may appear.
            new cSplitRoof().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());

            Assert.Empty(RoofModel.LayoutCurves(doc, roof));
            Assert.Empty(EltaTo.SplitExtentions.Persistance.Schemas.HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema().GetAll(doc));
        }
    }
}
