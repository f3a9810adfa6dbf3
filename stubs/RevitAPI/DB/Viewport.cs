// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Viewport, a view placed on a sheet.
namespace Autodesk.Revit.DB
{
    public class Viewport : Element
    {
        public Viewport(Document document)
            : base(document)
        {
        }

        public ElementId SheetId { get; set; } = ElementId.InvalidElementId;

        public ElementId ViewId { get; set; } = ElementId.InvalidElementId;

        private XYZ BoxCenter { get; set; } = XYZ.Zero;

        public XYZ GetBoxCenter() => BoxCenter;

        /// <summary>
        /// Nothing is checked here, whereas Revit throws if the view cannot be added to the sheet.
        /// </summary>
        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point) =>
            new Viewport(document) { SheetId = viewSheetId, ViewId = viewId, BoxCenter = point, OwnerViewId = viewSheetId };
    }
}
