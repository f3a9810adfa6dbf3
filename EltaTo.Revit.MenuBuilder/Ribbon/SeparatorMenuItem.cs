namespace EltaTo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// A separator line between the items of a panel or a pull-down.
    /// </summary>
    public class SeparatorMenuItem : IMenuItem
    {
        public string Name { get; set; }

        public string Title { get; set; }
    }
}
