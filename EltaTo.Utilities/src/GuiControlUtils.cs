using System.Windows.Forms;

namespace EltaTo.Utilities
{
    /// <summary>
    /// Tidies menus whose items are shown or hidden as commands become available.
    /// </summary>
    public static class GuiControlUtils
    {
        /// <summary>
        /// Makes every separator of the collection available again.
        /// </summary>
        public static void UnhideSeparators(this ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripSeparator)
                {
                    item.Available = true;
                }
            }
        }

        /// <summary>
        /// Hides the separators that separate nothing: those before the first shown item, after the
        /// last one, and the second of two with no shown item between them.
        /// </summary>
        public static void ClearOutMenuStripFromRedundantToolStripSeparators(this ToolStripItemCollection items)
        {
            ToolStripItem lastShown = null;
            foreach (ToolStripItem item in items)
            {
                if (!item.Available)
                {
                    continue;
                }
                if (item is ToolStripSeparator && (lastShown == null || lastShown is ToolStripSeparator))
                {
                    item.Available = false;
                    continue;
                }
                lastShown = item;
            }
            if (lastShown is ToolStripSeparator)
            {
                lastShown.Available = false;
            }
        }

        /// <summary>
        /// The control of that name inside the parent, at any depth; null when there is none.
        /// </summary>
        public static Control GetControlByName(Control parent, string name)
        {
            Control[] found = parent?.Controls.Find(name, true);
            return found != null && found.Length > 0 ? found[0] : null;
        }
    }
}
