// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.ExternalEventRequest, the answer to an external event raised.
namespace Autodesk.Revit.UI
{
    public enum ExternalEventRequest
    {
        Accepted = 0,
        Pending = 1,
        Denied = 2,
        TimedOut = 3,
    }
}
