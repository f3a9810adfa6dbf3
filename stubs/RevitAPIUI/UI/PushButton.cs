// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.PushButton, a push button that runs a command class.
namespace Autodesk.Revit.UI
{
    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data)
            : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; }

        public string AvailabilityClassName { get; set; }
    }
}
