// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.InternalException.
namespace Autodesk.Revit.Exceptions
{
    public class InternalException : ApplicationException
    {
        public InternalException()
        {
        }

        public InternalException(string message)
            : base(message)
        {
        }

        public InternalException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
