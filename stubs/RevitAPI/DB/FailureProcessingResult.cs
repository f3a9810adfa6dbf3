// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailureProcessingResult.
namespace Autodesk.Revit.DB
{
    public enum FailureProcessingResult
    {
        Continue = 0,
        ProceedWithRollBack = 1,
        ProceedWithCommit = 2,
        WaitForUserInput = 3,
    }
}
