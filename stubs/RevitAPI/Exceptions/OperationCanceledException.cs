// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.OperationCanceledException.
namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException()
        {
        }

        public OperationCanceledException(string message)
            : base(message)
        {
        }

        public OperationCanceledException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
