// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CutFailureReason, why one element cannot cut another.
namespace Autodesk.Revit.DB
{
    public enum CutFailureReason
    {
        CutAllowed = 0,
        CutFailureReasonOther = 1,
    }
}
