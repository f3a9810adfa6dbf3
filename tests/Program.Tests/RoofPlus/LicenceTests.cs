/*
 * Checks that the roof sandwich panels licence check fails here, and that StartIfValid, given that
 * check, never runs the action it guards.
 */
using EltaTo.Licensing;
using Xunit;

namespace Program.Tests.RoofPlus
{
    public class LicenceTests
    {
        [Fact]
        public void The_roof_framing_licence_is_refused_and_the_command_work_does_not_start()
        {
            bool started = false;

            LicencingValidation.StartIfValid(() => started = true, Licenses.CheckForRoofMSandwichPanelsLicense);

            Assert.False(Licenses.CheckForRoofMSandwichPanelsLicense());
            Assert.False(started);
        }
    }
}
