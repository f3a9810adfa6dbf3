// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Events.DocumentClosingEventArgs.
namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosingEventArgs : RevitAPIPreDocEventArgs
    {
        public DocumentClosingEventArgs(Document document)
            : base(document)
        {
        }

        public int DocumentId => Document.GetHashCode();
    }
}
