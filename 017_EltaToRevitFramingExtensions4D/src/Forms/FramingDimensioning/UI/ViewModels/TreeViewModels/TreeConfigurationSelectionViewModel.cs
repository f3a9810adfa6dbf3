using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The choice of a tree configuration by its name.
    /// </summary>
    public static class TreeConfigurationSelectionViewModel
    {
        /// <summary>
        /// The name itself when no configuration has it yet, else the name followed by the first
        /// number from 1 up that no configuration has ("New Config 1", "New Config 2", ...).
        /// </summary>
        public static string GetNonExestingName(string name, IEnumerable<string> existingNames)
        {
            var names = new HashSet<string>(existingNames.Where(x => x != null));

            if (!names.Contains(name))
                return name;

            var number = 1;
            while (names.Contains($"{name} {number}"))
                number++;

            return $"{name} {number}";
        }
    }
}
