/*
 * Checks that the stud split tab writes its edited rows back into StudSplitSettings.
 * SplitStudSettingsVm exposes the settings as named rule parameters, and UpdateFromRuleParameters
 * parses their text back into the settings object. Text that does not parse leaves the setting's
 * earlier value in place.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class StudSplitSettingsTests
    {
        [Fact]
        public void TheSplitTabReadsTheEditedRowsBackAndKeepsWhatDoesNotRead()
        {
            // Number starts at 1 so the first update visibly changes it to 3.
            var settings = new StudSplitSettings { Number = 1 };
            var vm = new SplitStudSettingsVm(settings, new Document(), "Split");

            vm.RuleParameters.FindParameter("Number").ValueString = "3";
            vm.RuleParameters.FindParameter("SplitBySlope").ValueString = "True";
            // "Sideways" is not an ArrayFromTopBottom value, so ArrayDirection keeps the
            // FromBottom it already had.
            vm.RuleParameters.FindParameter("ArrayDirection").ValueString = "Sideways";
            vm.UpdateFromRuleParameters(new Document());

            Assert.Equal(3, settings.Number);
            Assert.True(settings.SplitBySlope);
            Assert.Equal(ArrayFromTopBottom.FromBottom, settings.ArrayDirection);
            // Offset is never edited and keeps its initial value.
            Assert.Equal(1.96850394, settings.Offset, 6);

            // "three" does not parse as a number, so Number stays at the 3 from the first update.
            // The valid FromTop on the same update is still applied.
            vm.RuleParameters.FindParameter("Number").ValueString = "three";
            vm.RuleParameters.FindParameter("ArrayDirection").ValueString = "FromTop";
            vm.UpdateFromRuleParameters(new Document());

            Assert.Equal(3, settings.Number);
            Assert.Equal(ArrayFromTopBottom.FromTop, settings.ArrayDirection);
        }
    }
}
