// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Parameter, a value on an element, kept in memory.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class Parameter : APIObject
    {
        private object _value;

        public Parameter(Element element, Definition definition, StorageType storageType)
        {
            Element = element;
            Definition = definition;
            StorageType = storageType;
        }

        public Element Element { get; }

        public Definition Definition { get; }

        public StorageType StorageType { get; private set; }

        public bool HasValue => _value != null;

        public override bool IsReadOnly => ReadOnly;

        /// <summary>Whether the parameter refuses new values.</summary>
        public bool ReadOnly { get; set; }

        public bool UserModifiable { get; set; } = true;

        public bool IsShared => Definition is ExternalDefinition;

        public Guid GUID => Definition is ExternalDefinition external ? external.GUID : throw new Exceptions.InvalidOperationException("The parameter is not shared.");

        /// <summary>
        /// For a definition that is not internal, this stub makes an id from a hash of the name,
        /// from 1000000 to 1999999, where Revit gives the id of the parameter's own element; string
        /// hash codes in .NET Core also change from one process to the next.
        /// </summary>
        public ElementId Id => Definition is InternalDefinition internalDefinition ? internalDefinition.Id : new ElementId(Math.Abs(Definition.Name.GetHashCode() % 1000000) + 1000000);

        public double AsDouble() => _value is double d ? d : _value is int i ? i : 0.0;

        public int AsInteger() => _value is int i ? i : _value is double d ? (int)d : 0;

        public string AsString() => StorageType == StorageType.String ? _value as string : null;

        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;

        public string AsValueString() => AsValueString(null);

        /// <summary>
        /// The formatOptions argument is ignored here; Revit formats with it, or else with the
        /// document's unit settings, rather than with the fixed millimetre, feet-and-inch and
        /// degree forms below.
        /// </summary>
        public string AsValueString(FormatOptions formatOptions)
        {
            switch (StorageType)
            {
                case StorageType.Double:
                    ForgeTypeId spec = Definition.GetDataType();
                    double value = AsDouble();
                    if (spec == SpecTypeId.Angle)
                        return UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Degrees).ToString("0.##", CultureInfo.CurrentCulture) + "°";
                    if (spec == SpecTypeId.Length)
                        return Element?.Document?.DisplayUnitSystem == DisplayUnit.IMPERIAL
                            ? FeetAndInches(value)
                            : UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Millimeters).ToString("0", CultureInfo.CurrentCulture);
                    return value.ToString("0.###", CultureInfo.CurrentCulture);
                case StorageType.Integer:
                    if (Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                        return AsInteger() != 0 ? "Yes" : "No";
                    return AsInteger().ToString(CultureInfo.CurrentCulture);
                case StorageType.ElementId:
                    return Element?.Document?.GetElement(AsElementId())?.Name ?? string.Empty;
                case StorageType.String:
                    return AsString();
                default:
                    return null;
            }
        }

        private static string FeetAndInches(double feet)
        {
            double totalInches = Math.Round(Math.Abs(feet) * 12);
            string sign = feet < 0 && totalInches > 0 ? "-" : string.Empty;
            return sign + ((int)(totalInches / 12)).ToString(CultureInfo.InvariantCulture) + "' - " + (totalInches % 12).ToString(CultureInfo.InvariantCulture) + "\"";
        }

        /// <summary>
        /// This stub gives the internal unit, radians for angles and feet otherwise; Revit gives
        /// the unit that the document displays the value in.
        /// </summary>
        public ForgeTypeId GetUnitTypeId() => Definition.GetDataType() == SpecTypeId.Angle ? UnitTypeId.Radians : UnitTypeId.Feet;

        /// <summary>Sets a value the host derives from the element; the user cannot change it.</summary>
        internal void SetDerived(ElementId value)
        {
            _value = value;
            ReadOnly = true;
        }

        internal Parameter CopyFor(Element element) => new Parameter(element, Definition, StorageType) { _value = _value, ReadOnly = ReadOnly, UserModifiable = UserModifiable };

        /// <summary>
        /// Sets the value from text as AsValueString writes it (a length in millimetres, or in
        /// feet and inches for imperial documents, an angle in degrees, Yes or No); text that
        /// does not read leaves the value and gives false.
        /// </summary>
        public bool SetValueString(string valueString)
        {
            string text = valueString?.Trim() ?? string.Empty;
            switch (StorageType)
            {
                case StorageType.String:
                    return Set(valueString);
                case StorageType.Integer:
                    if (Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                        return (text == "Yes" || text == "No") && Set(text == "Yes" ? 1 : 0);
                    return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int number) && Set(number);
                case StorageType.Double:
                    ForgeTypeId spec = Definition.GetDataType();
                    if (spec == SpecTypeId.Length && Element?.Document?.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                        return TryReadFeetAndInches(text, out double feet) && Set(feet);
                    if (!double.TryParse(text.TrimEnd('°'), NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
                        return false;
                    if (spec == SpecTypeId.Angle)
                        value = UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Degrees);
                    else if (spec == SpecTypeId.Length)
                        value = UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Millimeters);
                    return Set(value);
                default:
                    return false;
            }
        }

        private static bool TryReadFeetAndInches(string text, out double feet)
        {
            feet = 0;
            bool negative = text.StartsWith("-", StringComparison.Ordinal);
            string[] parts = text.TrimStart('-').Replace("\"", string.Empty).Split('\'');
            if (parts.Length > 2 || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out feet))
                return false;
            if (parts.Length == 2)
            {
                string inchesText = parts[1].Replace("-", " ").Trim();
                if (inchesText.Length > 0)
                {
                    if (!double.TryParse(inchesText, NumberStyles.Float, CultureInfo.InvariantCulture, out double inches))
                        return false;
                    feet += inches / 12;
                }
            }
            if (negative)
                feet = -feet;
            return true;
        }

        public bool Set(double value) => Store(StorageType.Double, value);

        public bool Set(int value) => Store(StorageType.Integer, value);

        public bool Set(string value) => Store(StorageType.String, value);

        public bool Set(ElementId value) => Store(StorageType.ElementId, value);

        private bool Store(StorageType storageType, object value)
        {
            if (ReadOnly)
                throw new Exceptions.InvalidOperationException("The parameter is read-only.");
            if (StorageType == StorageType.None)
                StorageType = storageType;
            if (StorageType == StorageType.Double && value is int i)
                value = (double)i;
            else if (StorageType == StorageType.Integer && value is double d)
                value = (int)Math.Round(d);
            else if (StorageType != storageType)
                throw new Exceptions.InvalidOperationException("The parameter's storage type is " + StorageType + ".");
            _value = value;
            return true;
        }
    }
}
