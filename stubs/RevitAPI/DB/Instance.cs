// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Instance, an element placed with a transform.
namespace Autodesk.Revit.DB
{
    public class Instance : Element
    {
        public Instance(Document document)
            : base(document)
        {
        }

        public Transform Transform { get; set; } = Transform.Identity;

        public Transform GetTransform() => Transform;

        public Transform GetTotalTransform() => Transform;
    }
}
