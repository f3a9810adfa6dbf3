// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Units, the display units of a document; format options
// set for a spec are kept and handed back for it; areas show in square metres or square feet to 0.01.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Units : APIObject
    {
        public Units(UnitSystem unitSystem)
        {
            UnitSystem = unitSystem;
        }

        internal UnitSystem UnitSystem { get; }

        private readonly Dictionary<string, FormatOptions> _setOptions = new Dictionary<string, FormatOptions>();

        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions options) => _setOptions[specTypeId.TypeId] = options;

        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            _setOptions.TryGetValue(specTypeId.TypeId, out FormatOptions options) ? options
            : specTypeId == SpecTypeId.Area ? new FormatOptions(UnitSystem == UnitSystem.Metric ? UnitTypeId.SquareMeters : UnitTypeId.SquareFeet) { Accuracy = 0.01 }
            : new FormatOptions(specTypeId == SpecTypeId.Angle ? UnitTypeId.Degrees
                : UnitSystem == UnitSystem.Metric ? UnitTypeId.Millimeters : UnitTypeId.FeetFractionalInches);
    }
}
