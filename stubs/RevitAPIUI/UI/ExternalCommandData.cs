// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.ExternalCommandData, what the host hands a command it runs.
namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; set; }
    }
}
