/*
 * Declares two operations: SetAsFirst, which takes a path, and Remove, which takes no arguments.
 */
using Autodesk.Revit.UI;

namespace EltaTo.CommonControls.LoadFamilies {
    public interface ILibraryPathManager {
        void SetAsFirst(string path);
        void Remove();
    }
}
