// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.ContextualHelp, the help an item opens on F1.
namespace Autodesk.Revit.UI
{
    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; set; }

        public string HelpPath { get; set; }
    }
}
