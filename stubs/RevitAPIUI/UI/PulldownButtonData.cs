// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.PulldownButtonData, the data of a pull-down button.
namespace Autodesk.Revit.UI
{
    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text)
            : base(name, text)
        {
        }
    }
}
