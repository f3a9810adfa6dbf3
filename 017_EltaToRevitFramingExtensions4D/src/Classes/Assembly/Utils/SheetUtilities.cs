using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// The views placed on a sheet, found through the sheet's viewports.
    /// </summary>
    public static class SheetUtilities
    {
        public static List<View> GetViewsOnSheet(ViewSheet sheet)
        {
            return GetViewports(sheet).Select(x => sheet.Document.GetElement(x.ViewId)).OfType<View>().ToList();
        }

        /// <summary>
        /// The viewport that places the view on the sheet, or null.
        /// </summary>
        public static Viewport GetViewport(View view, ViewSheet sheet)
        {
            return GetViewports(sheet).FirstOrDefault(x => x.ViewId == view.Id);
        }

        private static IEnumerable<Viewport> GetViewports(ViewSheet sheet)
        {
            return new FilteredElementCollector(sheet.Document).OfClass(typeof(Viewport)).Cast<Viewport>()
                .Where(x => x.SheetId == sheet.Id);
        }
    }
}
