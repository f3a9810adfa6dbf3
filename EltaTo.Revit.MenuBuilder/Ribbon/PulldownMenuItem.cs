using System.Collections.Generic;

namespace EltaTo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// A pull-down button holding push buttons and separators.
    /// </summary>
    public class PulldownMenuItem : IMenuItem
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public List<IMenuItem> Items { get; set; } = new List<IMenuItem>();

        public bool UseSmallImagesForChildItems { get; set; }

        /// <summary>A long list laid out in two rows rather than one tall column.</summary>
        public bool CutItemsInTwoRows { get; set; }
    }
}
