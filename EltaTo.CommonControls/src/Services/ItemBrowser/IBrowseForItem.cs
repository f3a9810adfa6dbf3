/*
 * Declares how to browse for a path starting from a previous one, and two ways to check a path.
 */
using Autodesk.Revit.UI;

namespace EltaTo.CommonControls.Services.ItemBrowser {
    public interface IBrowseForItem {
        string Browse(string previousPath);
        string ValidateExists(string path);
        bool Valid(string path);
    }
}
