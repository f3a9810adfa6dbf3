// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.PartMakerMethodToDivideVolumes, how a part maker divides the volumes of parts.
namespace Autodesk.Revit.DB
{
    public class PartMakerMethodToDivideVolumes : APIObject
    {
        public double DivisionGap { get; set; }

        public ElementId DivisionRuleId { get; set; } = ElementId.InvalidElementId;

        public bool DivisionPatternMirror { get; set; }

        public double DivisionRotationAngle { get; set; }

        public double ProfileOffset { get; set; }

        public bool ProfileFlipAcross { get; set; }

        public bool ProfileFlipAlong { get; set; }

        public ElementId ProfileMatch { get; set; } = ElementId.InvalidElementId;

        public ElementId ProfileType { get; set; } = ElementId.InvalidElementId;
    }
}
