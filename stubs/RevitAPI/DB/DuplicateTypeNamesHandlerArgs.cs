// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DuplicateTypeNamesHandlerArgs, what a duplicate type names
// handler is told.
namespace Autodesk.Revit.DB
{
    public class DuplicateTypeNamesHandlerArgs
    {
        internal DuplicateTypeNamesHandlerArgs()
        {
        }
    }
}
