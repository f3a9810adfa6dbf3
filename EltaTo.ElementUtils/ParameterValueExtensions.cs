using System.Globalization;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ParameterValueExtensions
    {
        /// <summary>
        /// Writes a yes/no value (1 or 0) into the parameter; false when it is missing or read-only.
        /// </summary>
        public static bool SetParameterValue(this Parameter parameter, bool value)
        {
            return ParameterUtilsAc.SetParameterValue(parameter, value);
        }

        /// <summary>
        /// Writes a yes/no value (1 or 0) into the element's built-in parameter; false when the
        /// element has no such parameter or it is read-only.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, bool value)
        {
            Parameter parameter = element.get_Parameter(builtInParameter);
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }
            return parameter.Set(value ? 1 : 0);
        }

        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, object value)
        {
            return SetValue(element.get_Parameter(builtInParameter), value);
        }

        /// <summary>
        /// Writes the value into the element's parameter of that name; false when there is no
        /// such parameter, it is read-only or the value does not fit its storage.
        /// </summary>
        public static bool SetParameterValue(this Element element, string parameterName, object value)
        {
            return SetValue(element.LookupParameter(parameterName), value);
        }

        /// <summary>
        /// Writes this parameter's value into the target parameter; false when either is missing,
        /// this one has no value, or the target is read-only or stores another kind of value.
        /// </summary>
        public static bool SetParameterValue(this Parameter source, Parameter target)
        {
            if (source == null || target == null || source.StorageType != target.StorageType)
            {
                return false;
            }
            return SetValue(target, source.GetParameterValue());
        }

        /// <summary>
        /// The stored value as its storage holds it (a number, a text or an element id); null when
        /// the parameter has no value.
        /// </summary>
        public static object GetParameterValue(this Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue)
            {
                return null;
            }
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return parameter.AsDouble();
                case StorageType.Integer:
                    return parameter.AsInteger();
                case StorageType.String:
                    return parameter.AsString();
                case StorageType.ElementId:
                    return parameter.AsElementId();
                default:
                    return null;
            }
        }

        /// <summary>
        /// A yes/no value goes in as 1 or 0, a number as the parameter stores it, a text is read as
        /// a number by a numeric parameter (invariant culture).
        /// </summary>
        private static bool SetValue(Parameter parameter, object value)
        {
            if (parameter == null || parameter.IsReadOnly || value == null)
            {
                return false;
            }
            if (value is bool yesNo)
            {
                value = yesNo ? 1 : 0;
            }
            switch (parameter.StorageType)
            {
                case StorageType.ElementId:
                    return value is ElementId id && parameter.Set(id);
                case StorageType.String:
                    return parameter.Set(System.Convert.ToString(value, CultureInfo.InvariantCulture));
                case StorageType.Integer:
                    if (value is string text)
                        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) && parameter.Set(number);
                    return value is System.IConvertible && parameter.Set(System.Convert.ToInt32(value, CultureInfo.InvariantCulture));
                case StorageType.Double:
                    if (value is string doubleText)
                        return double.TryParse(doubleText, NumberStyles.Float, CultureInfo.InvariantCulture, out var real) && parameter.Set(real);
                    return value is System.IConvertible && parameter.Set(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
                default:
                    return false;
            }
        }

        /// <summary>
        /// The value of the element's built-in parameter as its storage holds it; null when the
        /// element has no such parameter or it has no value.
        /// </summary>
        public static object GetParameterValue(this Element element, BuiltInParameter builtInParameter)
        {
            return element?.get_Parameter(builtInParameter).GetParameterValue();
        }

        /// <summary>
        /// The value of the parameter of that name on the element, else on its type, as its storage
        /// holds it; null when neither has it or it has no value.
        /// </summary>
        public static object GetParameterValueInstaceOrType(this Element element, string name)
        {
            var instance = false;
            return element?.GetParameter_InstanceOrType(name, ref instance).GetParameterValue();
        }
    }
}
