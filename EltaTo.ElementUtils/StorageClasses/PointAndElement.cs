using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.StorageClasses
{
    /// <summary>
    /// A point where a line met an element (a member, a plate, or an opening edge when the element
    /// is null), and whether a member placed there must survive the opening protection boxes.
    /// </summary>
    public class PointAndElement
    {
        public PointAndElement(XYZ point, Element element,
            bool doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = false)
        {
            Point = point;
            Element = element;
            DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes =
                doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;
        }

        public XYZ Point { get; set; }

        public Element Element { get; set; }

        public bool DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes { get; set; }

        /// <summary>
        /// What the finder of the point noted about it, such as whether the line truly crossed
        /// the element there.
        /// </summary>
        public object AdditionalData { get; set; }
    }
}
