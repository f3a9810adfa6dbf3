/*
 * Checks that the roof panel layout licence check is refused here, and that StartIfValid then
 * never runs the action it is given.
 */
using EltaTo.Licensing;
using Xunit;

namespace Program.Tests.RoofSplit
{
    public class LicenceTests
    {
        [Fact]
        public void The_roof_panel_layout_licence_is_refused_and_the_command_work_does_not_start()
        {
            bool started = false;

            LicencingValidation.StartIfValid(() => started = true, Licenses.CheckForRoofPanelLayoutLicense);

            Assert.False(Licenses.CheckForRoofPanelLayoutLicense());
            Assert.False(started);
        }
    }
}
