// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.IDuplicateTypeNamesHandler, asked by a copy between documents
// what to do with types whose names the destination already holds.
namespace Autodesk.Revit.DB
{
    public interface IDuplicateTypeNamesHandler
    {
        DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args);
    }
}
