// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DuplicateTypeAction, what a copy between documents does with
// types whose names the destination already holds.
namespace Autodesk.Revit.DB
{
    public enum DuplicateTypeAction
    {
        UseDestinationTypes,
        Abort
    }
}
