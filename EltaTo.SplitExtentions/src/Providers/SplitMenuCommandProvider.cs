/*
 * A command provider for the split menu, with helpers that wrap functions taking a UIApplication
 * as named commands. GetCommandProvider returns a new provider that contains only a separator.
 */
using Autodesk.Revit.UI;
using EltaTo.CommonControls.Models.Commands;
using System;
using System.Windows.Controls;

namespace EltaTo.SplitExtentions.Providers
{
    public class SplitMenuCommandProvider : ActionCommandProvider
    {
        public SplitMenuCommandProvider()
        {
            InitCommands();
        }

        private void InitCommands()
        {

        }

        public void AddToolCommandAction(Func<UIApplication, Result> toolCommandItem, string name, string displayName, string tooltip)
        {
            // Same as the overload below, with no icon.
            AddToolCommandAction(toolCommandItem, name, displayName, tooltip, null);
        }

        public void AddToolCommandAction(Func<UIApplication, Result> toolCommandItem, string name, string displayName, string tooltip, Image icon)
        {
            // The command receives an object whose Application is passed to the function, and its
            // Result becomes the command's outcome.
            this.AddCommand(name, displayName, tooltip, icon, x => toolCommandItem.Invoke(x.Application));
        }

        /// <summary>
        /// Builds a separate provider instead of returning this one, so commands added to this
        /// instance are not included.
        /// </summary>
        public SplitMenuCommandProvider GetCommandProvider()
        {
            var serviceCommands = new SplitMenuCommandProvider();

            serviceCommands.AddSeparator();

            return serviceCommands;
        }
    }
}
