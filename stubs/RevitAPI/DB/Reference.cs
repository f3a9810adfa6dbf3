// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Reference, a pointer to an element or to part of its geometry.
namespace Autodesk.Revit.DB
{
    public class Reference : APIObject
    {
        public Reference(Element element)
        {
            ElementId = element?.Id ?? ElementId.InvalidElementId;
        }

        public ElementId ElementId { get; internal set; }

        public ElementId LinkedElementId { get; internal set; } = ElementId.InvalidElementId;

        public XYZ GlobalPoint { get; internal set; }

        public UV UVPoint { get; internal set; }

        public ElementReferenceType ElementReferenceType { get; internal set; } = ElementReferenceType.REFERENCE_TYPE_NONE;

        /// <summary>
        /// Here the stable form is just the element id as text, and ParseFromStableRepresentation
        /// reads the number before the first colon, unlike Revit's string, which is built from
        /// unique ids.
        /// </summary>
        public string ConvertToStableRepresentation(Document document) => ElementId.ToString();

        public static Reference ParseFromStableRepresentation(Document document, string representation) =>
            new Reference(null) { ElementId = new ElementId(long.Parse(representation.Split(':')[0])) };

        public Reference CreateLinkReference(RevitLinkInstance linkInstance) =>
            new Reference(null) { ElementId = linkInstance.Id, LinkedElementId = ElementId, GlobalPoint = GlobalPoint };

        public Reference CreateReferenceInLink() =>
            new Reference(null) { ElementId = LinkedElementId, GlobalPoint = GlobalPoint, UVPoint = UVPoint, ElementReferenceType = ElementReferenceType };

        public bool EqualTo(Reference other) => other != null && ElementId == other.ElementId && LinkedElementId == other.LinkedElementId;
    }
}
