// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.SplitButtonData, the data of a split button.
namespace Autodesk.Revit.UI
{
    public class SplitButtonData : PulldownButtonData
    {
        public SplitButtonData(string name, string text)
            : base(name, text)
        {
        }
    }
}
