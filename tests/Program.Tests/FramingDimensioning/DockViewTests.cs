/*
 * Checks that ShowCloseDockView toggles the dockable pane registered under StartUp.dockGuid. The
 * first Start shows the pane and reports success, and a second Start on the same application hides
 * it again.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Applications;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Xunit;

namespace Program.Tests.FramingDimensioning
{
    public class DockViewTests
    {
        [Fact]
        public void TheDockedPanelIsShownThenHidden()
        {
            var uiApp = new UIApplication(null);
            var pane = uiApp.GetDockablePane(new DockablePaneId(StartUp.dockGuid));

            Assert.Equal(Result.Succeeded, new ShowCloseDockView().Start(uiApp));
            Assert.True(pane.IsShown());

            new ShowCloseDockView().Start(uiApp);
            Assert.False(pane.IsShown());
        }
    }
}
