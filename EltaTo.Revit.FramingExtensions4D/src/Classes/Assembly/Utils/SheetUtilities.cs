using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// The viewports of a sheet and the views placed on it.
    /// </summary>
    public static class SheetUtilities
    {
        /// <summary>
        /// The viewport that places the view on the sheet; null when the view is not on it.
        /// </summary>
        public static Viewport GetViewport(View view, ViewSheet sheet)
        {
            if (view == null)
            {
                return null;
            }

            return GetViewports(sheet).FirstOrDefault(x => x.ViewId == view.Id);
        }

        /// <summary>
        /// The views placed on the sheet through its viewports.
        /// </summary>
        public static List<View> GetViewsOnSheet(ViewSheet sheet)
        {
            return GetViewports(sheet)
                .Select(x => sheet.Document.GetElement(x.ViewId) as View)
                .Where(x => x != null)
                .ToList();
        }

        private static IEnumerable<Viewport> GetViewports(ViewSheet sheet)
        {
            if (sheet?.Document == null)
            {
                return Enumerable.Empty<Viewport>();
            }

            return new FilteredElementCollector(sheet.Document)
                .OfClass(typeof(Viewport))
                .OfType<Viewport>()
                .Where(x => x.SheetId == sheet.Id);
        }
    }
}
