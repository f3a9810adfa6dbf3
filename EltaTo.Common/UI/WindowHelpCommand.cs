using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace EltaTo.Common.UI
{
    public static class WindowHelpCommand
    {
        /// <summary>
        /// The window's help command (F1) opens the help page.
        /// </summary>
        public static void SetWindowHelpCommand(Window window, string helpUrl)
        {
            window.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, (sender, args) =>
            {
                if (!string.IsNullOrWhiteSpace(helpUrl))
                    Process.Start(helpUrl);
            }));
        }
    }
}
