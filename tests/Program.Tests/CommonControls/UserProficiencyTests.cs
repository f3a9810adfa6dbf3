/*
 * Checks that a view model built on a proficiency settings model starts on the model's saved level
 * and lists the two modes with their captions. It also checks the main title the model gives for
 * the Advanced level.
 */
using System.Linq;
using EltaTo.CommonControls.UI;
using EltaTo.CommonControls.UI.UserProficiencySettings.Model;
using EltaTo.CommonControls.UI.UserProficiencySettings.ViewModel;
using Xunit;

namespace Program.Tests.CommonControls
{
    public class UserProficiencyTests
    {
        [Fact]
        public void TheSavedLevelIsSelectedAndTheModesReadTheirCaptionsFromThePartsResources()
        {
            var model = new UserProficiencySettingsModel(UserProficiencyLevel.Advanced);

            var vm = new UserProficiencySettingsViewModel(model);

            Assert.Equal(UserProficiencyLevel.Advanced, vm.SelectedItem.ProficiencyLevel);
            Assert.Equal(new[] { "Basic Options", "Advanced Options" }, vm.AvailableItems.Select(x => x.ItemTitle).ToArray());
            Assert.Equal("GO TO ADVANCED OPTIONS", model.GetMainTitle());
        }
    }
}
