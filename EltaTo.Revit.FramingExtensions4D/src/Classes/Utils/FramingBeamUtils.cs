using System;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.UnitUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The section sizes of framing members and their types: the "b" width, "h" height, "bf"
    /// flange width and "tf" flange thickness parameters, read on the member and else on its
    /// type.
    /// </summary>
    public static class FramingBeamUtils
    {
        private const string B = "b";
        private const string H = "h";
        private const string Bf = "bf";

        public static double GetB(this Element element) => BeamUtils.GetB(element);

        public static double GetH(this Element element) => BeamUtils.GetH(element);

        public static double GetTF(this Element element) => BeamUtils.GetTF(element);

        public static double GetBf(Element element)
        {
            var parameter = GetParameter(element, Bf);
            return parameter != null && parameter.StorageType == StorageType.Double ? parameter.AsDouble() : 0;
        }

        /// <summary>
        /// The flange thickness in mils (thousandths of an inch), rounded: 0.054 in gives "54".
        /// </summary>
        public static string GetFmMis(Element element)
        {
            return ((int)Math.Round(MyUnit.ConvertFromInternalUnitsToDecimalInches(GetTF(element)) * 1000.0, MidpointRounding.AwayFromZero)).ToString();
        }

        public static void SetB(FamilySymbol symbol, double value) => Set(symbol, B, value);

        public static void SetH(FamilySymbol symbol, double value) => Set(symbol, H, value);

        /// <summary>
        /// The kind of value the type's width parameter holds; a length when it has none.
        /// </summary>
        public static ForgeTypeId GetBParameterUnitTypeNonCached(FamilySymbol symbol) => GetUnitType(symbol, B);

        public static ForgeTypeId GetHParameterUnitTypeNonCached(FamilySymbol symbol) => GetUnitType(symbol, H);

        private static ForgeTypeId GetUnitType(Element element, string name)
        {
            return GetParameter(element, name)?.Definition?.GetDataType() ?? SpecTypeId.Length;
        }

        private static void Set(Element element, string name, double value)
        {
            var parameter = GetParameter(element, name);
            if (parameter != null && !parameter.IsReadOnly && parameter.StorageType == StorageType.Double)
            {
                parameter.Set(value);
            }
        }

        private static Parameter GetParameter(Element element, string name)
        {
            if (element == null)
            {
                return null;
            }

            var parameter = element.LookupParameter(name);
            if (parameter == null && !(element is ElementType))
            {
                parameter = element.Document?.GetElement(element.GetTypeId())?.LookupParameter(name);
            }

            return parameter;
        }
    }
}
