// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.ModificationForbiddenException.
namespace Autodesk.Revit.Exceptions
{
    public class ModificationForbiddenException : InvalidOperationException
    {
        public ModificationForbiddenException()
        {
        }

        public ModificationForbiddenException(string message)
            : base(message)
        {
        }

        public ModificationForbiddenException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
