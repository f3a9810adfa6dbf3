// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.IFailuresPreprocessor, looks at the failures of a transaction before they are shown.
namespace Autodesk.Revit.DB
{
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }
}
