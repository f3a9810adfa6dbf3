// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.ButtonData.
namespace Autodesk.Revit.UI
{
    public class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text)
            : base(name)
        {
            Text = text;
        }
    }
}
