using Autodesk.Revit.UI;

namespace Tallenex.Revit.Menu
{
    /// <summary>
    /// A ribbon panel an add-in asks for: its id (the name the host knows it by) and its caption.
    /// The host's panel is there once <see cref="MenuCreator.Create"/> has made it.
    /// </summary>
    public class Panel
    {
        public Panel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }

        public RibbonPanel CreatedPanel { get; internal set; }
    }
}
