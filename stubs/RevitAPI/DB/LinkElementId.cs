// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LinkElementId, an element id, possibly inside a linked model.
namespace Autodesk.Revit.DB
{
    public class LinkElementId : APIObject
    {
        public LinkElementId(ElementId hostElementId)
        {
            HostElementId = hostElementId;
            LinkInstanceId = ElementId.InvalidElementId;
            LinkedElementId = ElementId.InvalidElementId;
        }

        public LinkElementId(ElementId linkInstanceId, ElementId linkedElementId)
        {
            HostElementId = ElementId.InvalidElementId;
            LinkInstanceId = linkInstanceId;
            LinkedElementId = linkedElementId;
        }

        public ElementId HostElementId { get; }

        public ElementId LinkInstanceId { get; }

        public ElementId LinkedElementId { get; }
    }
}
