namespace EltaTo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// A push button that runs an external command class, its caption and image keyed by the class's name.
    /// </summary>
    public class PushMenuItem : IMenuItem
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public string CommandName { get; set; }

        public string ClassName { get; set; }
    }
}
