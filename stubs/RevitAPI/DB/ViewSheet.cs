// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewSheet, a sheet.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSheet : View
    {
        public ViewSheet(Document document)
            : base(document)
        {
        }

        public string SheetNumber { get; set; } = string.Empty;

        public static ViewSheet Create(Document document, ElementId titleBlockTypeId) =>
            new ViewSheet(document) { ViewType = ViewType.DrawingSheet };
    }
}
