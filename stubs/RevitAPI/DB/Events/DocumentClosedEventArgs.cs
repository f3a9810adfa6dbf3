// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Events.DocumentClosedEventArgs.
namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosedEventArgs : RevitAPIPostEventArgs
    {
        public DocumentClosedEventArgs(int documentId)
        {
            DocumentId = documentId;
        }

        public int DocumentId { get; }
    }
}
