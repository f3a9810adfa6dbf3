// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.InapplicableDataException.
namespace Autodesk.Revit.Exceptions
{
    public class InapplicableDataException : ArgumentException
    {
        public InapplicableDataException()
        {
        }

        public InapplicableDataException(string message)
            : base(message)
        {
        }

        public InapplicableDataException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
