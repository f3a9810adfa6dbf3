// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UnitUtils, converts between the internal units (feet,
// square and cubic feet, radians) and display units.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class UnitUtils
    {
        // Internal value = display value * factor.
        private static readonly Dictionary<string, double> Factors = new Dictionary<string, double>
        {
            [UnitTypeId.Feet.TypeId] = 1.0,
            [UnitTypeId.FeetFractionalInches.TypeId] = 1.0,
            [UnitTypeId.Inches.TypeId] = 1.0 / 12.0,
            [UnitTypeId.Millimeters.TypeId] = 1.0 / 304.8,
            [UnitTypeId.Centimeters.TypeId] = 1.0 / 30.48,
            [UnitTypeId.Meters.TypeId] = 1.0 / 0.3048,
            [UnitTypeId.SquareFeet.TypeId] = 1.0,
            [UnitTypeId.SquareMeters.TypeId] = 1.0 / (0.3048 * 0.3048),
            [UnitTypeId.CubicFeet.TypeId] = 1.0,
            [UnitTypeId.CubicMeters.TypeId] = 1.0 / (0.3048 * 0.3048 * 0.3048),
            [UnitTypeId.Degrees.TypeId] = Math.PI / 180.0,
            [UnitTypeId.Radians.TypeId] = 1.0,
            [UnitTypeId.General.TypeId] = 1.0,
        };

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value * FactorOf(unitTypeId);

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value / FactorOf(unitTypeId);

        public static double Convert(double value, ForgeTypeId currentUnitTypeId, ForgeTypeId desiredUnitTypeId) =>
            value * FactorOf(currentUnitTypeId) / FactorOf(desiredUnitTypeId);

        private static double FactorOf(ForgeTypeId unitTypeId)
        {
            // A null unit throws ArgumentException here, where Revit reports a null argument with
            // ArgumentNullException.
            if (unitTypeId == null || !Factors.TryGetValue(unitTypeId.TypeId, out double factor))
                throw new Exceptions.ArgumentException("The unit is not a unit the host knows: " + unitTypeId);
            return factor;
        }
    }
}
