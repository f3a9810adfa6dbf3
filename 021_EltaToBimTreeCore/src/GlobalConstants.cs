namespace EltaTo.BimTreeCore
{
    /// <summary>
    /// Names shared by the bim tree and its menus. A command list names a menu item by its name;
    /// menuItem_Separator in such a list stands for a separator line.
    /// </summary>
    public static class GlobalConstants
    {
        public const string menuItem_Separator = "menuItem_Separator";
    }
}
