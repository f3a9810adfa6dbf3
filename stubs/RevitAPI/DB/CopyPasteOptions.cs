// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CopyPasteOptions, options of a copy between documents.
namespace Autodesk.Revit.DB
{
    public class CopyPasteOptions
    {
        private IDuplicateTypeNamesHandler _duplicateTypeNamesHandler;

        /// <summary>Asked when copied types have names the destination already holds; without one, its types are used.</summary>
        public void SetDuplicateTypeNamesHandler(IDuplicateTypeNamesHandler handler) => _duplicateTypeNamesHandler = handler;

        public IDuplicateTypeNamesHandler GetDuplicateTypeNamesHandler() => _duplicateTypeNamesHandler;
    }
}
