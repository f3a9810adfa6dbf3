using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.StorageClasses
{
    /// <summary>
    /// A point of an element (e.g. its gravity point).
    /// </summary>
    public class ElementsPointDouble
    {
        public ElementsPointDouble(XYZ point)
        {
            Point = point;
        }

        public XYZ Point { get; }
    }
}
