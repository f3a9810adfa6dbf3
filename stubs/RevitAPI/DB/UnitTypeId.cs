// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UnitTypeId, the identifiers of units.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Revit's UnitTypeId offers many more units; this stub defines only these, and UnitUtils here
    /// has conversion factors only for them.
    /// </summary>
    public static class UnitTypeId
    {
        public static ForgeTypeId Feet { get; } = new ForgeTypeId("autodesk.unit.unit:feet-1.0.1");

        public static ForgeTypeId FeetFractionalInches { get; } = new ForgeTypeId("autodesk.unit.unit:feetFractionalInches-1.0.0");

        public static ForgeTypeId Inches { get; } = new ForgeTypeId("autodesk.unit.unit:inches-1.0.1");

        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");

        public static ForgeTypeId Centimeters { get; } = new ForgeTypeId("autodesk.unit.unit:centimeters-1.0.1");

        public static ForgeTypeId Meters { get; } = new ForgeTypeId("autodesk.unit.unit:meters-1.0.1");

        public static ForgeTypeId SquareFeet { get; } = new ForgeTypeId("autodesk.unit.unit:squareFeet-1.0.1");

        public static ForgeTypeId SquareMeters { get; } = new ForgeTypeId("autodesk.unit.unit:squareMeters-1.0.1");

        public static ForgeTypeId CubicFeet { get; } = new ForgeTypeId("autodesk.unit.unit:cubicFeet-1.0.1");

        public static ForgeTypeId CubicMeters { get; } = new ForgeTypeId("autodesk.unit.unit:cubicMeters-1.0.1");

        public static ForgeTypeId Degrees { get; } = new ForgeTypeId("autodesk.unit.unit:degrees-1.0.1");

        public static ForgeTypeId Radians { get; } = new ForgeTypeId("autodesk.unit.unit:radians-1.0.1");

        public static ForgeTypeId General { get; } = new ForgeTypeId("autodesk.unit.unit:general-1.0.1");
    }
}
