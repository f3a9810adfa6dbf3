// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Events.RevitAPIPreDocEventArgs, a pre-event about a document.
namespace Autodesk.Revit.DB.Events
{
    public class RevitAPIPreDocEventArgs : RevitAPIPreEventArgs
    {
        public RevitAPIPreDocEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }
}
