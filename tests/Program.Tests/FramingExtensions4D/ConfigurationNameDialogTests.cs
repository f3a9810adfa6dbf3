/*
 * Checks when OK is enabled in the configuration-name dialog. The name must differ from the
 * starting one, must not be a reserved value, must not be empty, and must be usable as a file
 * name.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.MessageViewModels;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class ConfigurationNameDialogTests
    {
        [Fact]
        public void NewNameMustDifferBeFreeAndBeAFileName()
        {
            var dialog = new GetValueViewModel("Walls");
            dialog.SetReservedValues(new[] { "Floors" });

            // With no value entered yet, OK stays disabled.
            Assert.False(dialog.OkCommand.CanExecute(null));

            dialog.Value = "Floors";
            Assert.False(dialog.OkCommand.CanExecute(null));
            dialog.Value = "";
            Assert.False(dialog.OkCommand.CanExecute(null));
            // A colon cannot appear in a Windows file name, so this value is refused.
            dialog.Value = "Walls: north";
            Assert.False(dialog.OkCommand.CanExecute(null));

            dialog.Value = "Walls north";
            Assert.True(dialog.OkCommand.CanExecute(null));
        }
    }
}
