// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationServiceButton, a button of a fabrication service.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationServiceButton : APIObject
    {
        public int ServiceId { get; set; }

        public string Name { get; set; } = string.Empty;

        public bool IsAHanger { get; set; }

        public List<FabricationPartType> PartTypes { get; } = new List<FabricationPartType>();

        public bool ContainsFabricationPartType(FabricationPartType partType) => PartTypes.Contains(partType);
    }
}
