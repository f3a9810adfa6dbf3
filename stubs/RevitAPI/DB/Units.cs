// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Units, the display units of a document.
namespace Autodesk.Revit.DB
{
    public class Units : APIObject
    {
        public Units(UnitSystem unitSystem)
        {
            UnitSystem = unitSystem;
        }

        internal UnitSystem UnitSystem { get; }

        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            new FormatOptions(specTypeId == SpecTypeId.Angle ? UnitTypeId.Degrees
                : UnitSystem == UnitSystem.Metric ? UnitTypeId.Millimeters : UnitTypeId.FeetFractionalInches);
    }
}
