// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailureProcessingResult.
namespace Autodesk.Revit.DB
{
    public enum FailureProcessingResult
    {
        Continue = 0,
        ProceedWithCommit = 1,
    }
}
