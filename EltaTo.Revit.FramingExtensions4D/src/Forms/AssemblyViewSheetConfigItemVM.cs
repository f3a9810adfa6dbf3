using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The sheet settings of smart assemblies that the sheets tab of the window shows: the sheet
    /// item and the project its templates come from.
    /// </summary>
    public class AssemblyViewSheetConfigItemVM
    {
        public AssemblyViewSheetConfigItemVM(Document doc, AssemblyViewSheetConfigItem item)
        {
            Doc = doc;
            Item = item;
        }

        public Document Doc { get; }

        public AssemblyViewSheetConfigItem Item { get; }
    }
}
