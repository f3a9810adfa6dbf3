// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BasePoint, the project base point or the survey point of a
// document. A document without one of its own has its project base point at the internal origin.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class BasePoint : Element
    {
        public BasePoint(Document document) : base(document)
        {
        }

        public bool IsShared { get; set; }

        public XYZ Position { get; set; } = XYZ.Zero;

        public static BasePoint GetProjectBasePoint(Document document)
        {
            return document.AllElements.OfType<BasePoint>().FirstOrDefault(x => !x.IsShared) ?? new BasePoint(document);
        }
    }
}
