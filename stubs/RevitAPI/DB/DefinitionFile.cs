// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DefinitionFile, a shared parameter file; its groups and
// definitions are kept in memory for the session (the file itself is not written).
namespace Autodesk.Revit.DB
{
    public class DefinitionFile : APIObject
    {
        public DefinitionFile(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; }

        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }
}
