// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.PushButtonData, the data of a push button that runs a command class.
namespace Autodesk.Revit.UI
{
    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
            : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }

        public string AvailabilityClassName { get; set; } = string.Empty;
    }
}
