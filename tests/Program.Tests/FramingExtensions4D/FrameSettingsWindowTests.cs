using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The tabs the framing window makes of a frame's settings, and the edits read back into the
    /// frame as the window does when it closes.
    /// </summary>
    public class FrameSettingsWindowTests
    {
        private readonly Document doc = new Document();

        [Fact]
        public void The_tool_settings_tab_stays_hidden_until_shown_and_writes_the_frames_copy()
        {
            var settings = new ToolSettings();
            var tab = new ToolSettingsVM(settings, doc, false, "ToolSettings");
            Assert.False(tab.IsVisible);
            tab.ShowHideSettings();
            Assert.True(tab.IsVisible);

            var minimalLength = tab.RuleParameters.FindParameter(nameof(ToolSettings.MinimalLengthOfElement));
            minimalLength.ValueString = "";
            // A length left empty is reported, and is not taken.
            Assert.NotNull(minimalLength[nameof(minimalLength.ValueString)]);
            tab.UpdateFromRuleParameters(doc);
            Assert.Equal(0, settings.MinimalLengthOfElement);

            minimalLength.ValueString = "150";
            tab.RuleParameters.SetValueStringForParameter(nameof(ToolSettings.FindTypesById), "True");
            tab.UpdateFromRuleParameters(doc);
            Assert.Equal(150 / 304.8, settings.MinimalLengthOfElement, 6);
            Assert.True(settings.FindTypesById);
        }
    }
}
