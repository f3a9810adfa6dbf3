using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// A smart dimensions job that a command runs on the host application.
    /// </summary>
    public interface ICommandStart
    {
        Result Start(UIApplication uiApp);
    }
}
