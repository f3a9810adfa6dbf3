// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Events.RevitAPIPostEventArgs, arguments of an event raised after an action.
namespace Autodesk.Revit.DB.Events
{
    public class RevitAPIPostEventArgs : RevitAPIEventArgs
    {
        public RevitAPIEventStatus Status { get; set; } = RevitAPIEventStatus.Succeeded;
    }
}
