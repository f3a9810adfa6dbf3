using System;

namespace EltaTo.CommonControls.UI.Commands
{
    /// <summary>
    /// Place holder for command menu visualisation
    /// </summary>
    [Flags]
    public enum MenuPlaceHolder
    {
        /// <summary>
        /// Values are single bits, so a command can sit in both menus by combining RightSideMenu |
        /// ContextMenu (value 3).
        /// </summary>
        None = 0,
        RightSideMenu = 1 << 0,
        ContextMenu = 1 << 1
    }
}
