// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RibbonButton.
namespace Autodesk.Revit.UI
{
    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(ButtonData buttonData)
            : base(buttonData)
        {
        }
    }
}
