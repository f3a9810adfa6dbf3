// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.RoofBase.
namespace Autodesk.Revit.DB
{
    public class RoofBase : HostObject
    {
        public RoofBase(Document document)
            : base(document)
        {
        }

        public RoofType RoofType
        {
            get => Document?.GetElement(GetTypeId()) as RoofType;
            set => TypeId = value?.Id ?? ElementId.InvalidElementId;
        }
    }
}
