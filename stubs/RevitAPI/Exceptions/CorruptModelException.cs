// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.CorruptModelException.
namespace Autodesk.Revit.Exceptions
{
    public class CorruptModelException : ApplicationException
    {
        public CorruptModelException()
        {
        }

        public CorruptModelException(string message)
            : base(message)
        {
        }

        public CorruptModelException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
