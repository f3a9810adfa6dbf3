// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.ArgumentOutOfRangeException.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentOutOfRangeException : ArgumentException
    {
        public ArgumentOutOfRangeException()
        {
        }

        public ArgumentOutOfRangeException(string message)
            : base(message)
        {
        }

        public ArgumentOutOfRangeException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
