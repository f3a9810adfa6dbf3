// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.RegenerationFailedException.
namespace Autodesk.Revit.Exceptions
{
    public class RegenerationFailedException : ModificationForbiddenException
    {
        public RegenerationFailedException()
        {
        }

        public RegenerationFailedException(string message)
            : base(message)
        {
        }

        public RegenerationFailedException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
