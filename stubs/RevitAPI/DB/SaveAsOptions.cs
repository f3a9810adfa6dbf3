// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SaveAsOptions.
namespace Autodesk.Revit.DB
{
    public class SaveAsOptions : APIObject
    {
        public bool OverwriteExistingFile { get; set; }
    }
}
