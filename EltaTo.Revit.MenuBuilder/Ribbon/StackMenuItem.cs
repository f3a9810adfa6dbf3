using System.Collections.Generic;

namespace EltaTo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// Two or three items stacked in one column of the panel; a single item stands alone, as a large
    /// button when <see cref="UseMenuItemLargeImage"/> is set, without its caption when
    /// <see cref="ShowMenuItemTitle"/> is not.
    /// </summary>
    public class StackMenuItem : IMenuItem
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public List<IMenuItem> Items { get; set; } = new List<IMenuItem>();

        public bool UseMenuItemLargeImage { get; set; }

        public bool ShowMenuItemTitle { get; set; } = true;
    }
}
