// Stands in for the host (Revit): shows the ribbon the add-ins built at start-up, as UIControlledApplication recorded
// it, with the commands the manifests declare under the Add-Ins tab's External Tools.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;

namespace RevitHost
{
    /// <summary>
    /// Prints each tab that has panels, then its panels and their items in order, with a marker for
    /// the slide-out start or a separator ahead of an item and indented pulldown children, then any
    /// manifest commands; Buttons flattens pulldowns into their push buttons.
    /// </summary>
    internal static class RibbonPrinter
    {
        public static void Print(UIControlledApplication application, IList<AddInManifest> commands)
        {
            foreach (string tabName in application.TabNames.Where(t => application.GetRibbonPanels(t).Count > 0))
            {
                Console.WriteLine($"  Tab \"{tabName}\"");
                foreach (RibbonPanel panel in application.GetRibbonPanels(tabName))
                {
                    Console.WriteLine($"    Panel \"{panel.Name}\" \"{panel.Title}\"");
                    IList<RibbonItem> items = panel.GetItems();
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (i == panel.SlideOutIndex)
                            Console.WriteLine("      -- slide-out --");
                        else if (panel.Separators.Contains(i))
                            Console.WriteLine("      --");
                        PrintItem(items[i], "      ");
                    }
                }
            }

            if (commands.Count > 0)
            {
                Console.WriteLine("  External Tools");
                foreach (AddInManifest command in commands)
                    Console.WriteLine($"    Command \"{command.Text}\" -> {command.FullClassName}");
            }
        }

        /// <summary>Every push button of the ribbon, those in pulldowns included.</summary>
        public static IEnumerable<PushButton> Buttons(UIControlledApplication application) =>
            application.TabNames
                .SelectMany(application.GetRibbonPanels)
                .SelectMany(panel => panel.GetItems())
                .SelectMany(item => item is PulldownButton pulldown ? pulldown.GetItems().Cast<RibbonItem>() : new[] { item })
                .OfType<PushButton>();

        private static void PrintItem(RibbonItem item, string indent)
        {
            string hidden = (item.IsStacked ? " (stacked)" : string.Empty) + (item.Visible ? string.Empty : " (hidden)");
            string command = item is PushButton button ? " -> " + button.ClassName : string.Empty;
            Console.WriteLine($"{indent}{item.GetType().Name} \"{item.Name}\" \"{item.ItemText}\"{command}{hidden}");
            if (item is PulldownButton pulldown)
                foreach (PushButton child in pulldown.GetItems())
                    PrintItem(child, indent + "  ");
        }
    }
}
