// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RevitCommandId, the id of a host command.
namespace Autodesk.Revit.UI
{
    public class RevitCommandId
    {
        private RevitCommandId(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) => new RevitCommandId(postableCommand.ToString());
    }
}
