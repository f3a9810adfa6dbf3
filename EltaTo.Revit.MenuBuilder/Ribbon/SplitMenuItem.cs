using System.Collections.Generic;

namespace EltaTo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// A split button: a pull-down whose face runs one of its push buttons, the last one run when
    /// synchronized, else the first.
    /// </summary>
    public class SplitMenuItem : IMenuItem
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public bool IsSynchronizedWithCurrentItem { get; set; } = true;

        public bool IsVisible { get; set; } = true;

        public List<IMenuItem> Items { get; set; } = new List<IMenuItem>();
    }
}
