// Stand-in for the maker's platform library Ac.AppApi: an item of the dockable menu, which runs the
// named command class of the named assembly.
namespace Ac.AppApi.Models.Menu
{
    public class DockableMenuItem
    {
        public DockableMenuItem(string id, string text, string assemblyPath, string className)
        {
            Id = id;
            Text = text;
            AssemblyPath = assemblyPath;
            ClassName = className;
        }

        public string Id { get; }

        public string Text { get; }

        public string AssemblyPath { get; }

        public string ClassName { get; }

        public string ToolTip { get; set; }
    }
}
