// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.UIControlledApplication, what an add-in gets at start-up.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        public UIControlledApplication()
            : this(new ControlledApplication())
        {
        }

        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication;
        }

        public ControlledApplication ControlledApplication { get; }
    }
}
