// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.PushButton, a button that runs a command class.
namespace Autodesk.Revit.UI
{
    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData pushButtonData)
            : base(pushButtonData)
        {
            AssemblyName = pushButtonData.AssemblyName;
            ClassName = pushButtonData.ClassName;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }
    }
}
