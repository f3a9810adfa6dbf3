// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DefinitionGroup, a named group of a shared parameter file.
namespace Autodesk.Revit.DB
{
    public class DefinitionGroup : APIObject
    {
        public DefinitionGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Definitions Definitions { get; } = new Definitions();
    }
}
