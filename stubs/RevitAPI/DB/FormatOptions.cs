// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FormatOptions, how values of a spec are shown.
namespace Autodesk.Revit.DB
{
    public class FormatOptions : APIObject
    {
        private ForgeTypeId _unitTypeId;

        public FormatOptions()
            : this(UnitTypeId.Feet)
        {
        }

        public FormatOptions(ForgeTypeId unitTypeId)
        {
            _unitTypeId = unitTypeId;
        }

        public double Accuracy { get; set; } = 1.0;

        public bool UseDefault { get; set; }

        public RoundingMethod RoundingMethod { get; set; } = RoundingMethod.Nearest;

        public ForgeTypeId GetUnitTypeId() => _unitTypeId;
    }
}
