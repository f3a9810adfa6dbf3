/*
 * Every read goes through GetParameter. It asks the cache provider when one is set and made for
 * that element; otherwise it looks the name up on the element and, for the instance-or-type reads,
 * on the element's type. The parameter found is then converted by its storage type, so callers get
 * a double, an integer or a text whatever the parameter stores. The provider is a single static
 * field shared by all callers and stays in effect until it is replaced or cleared with null.
 */
using System.Globalization;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Reads and writes the framing parameters of members: an "instance or type" read takes the
    /// member's own parameter and falls back to its type's; a missing parameter reads as 0, false
    /// or an empty text. While a cache provider is set (a formula calculation of one member), that
    /// member's parameters are looked up once.
    /// </summary>
    public static class FramingParameterUtils
    {
        /// <summary>
        /// Set only by SetCachedParametersProvider and read on every GetParameter call.
        /// </summary>
        private static ElementPersistedParameterPlusMemoryCacheProvider _cachedParametersProvider;

        /// <summary>
        /// Sets the provider for the member being calculated; null ends the caching.
        /// </summary>
        public static void SetCachedParametersProvider(ElementPersistedParameterPlusMemoryCacheProvider provider)
        {
            _cachedParametersProvider = provider;
        }

        public static bool SetParameterValue(Element element, string parameterName, object value)
        {
            // A missing element or an empty name returns false without touching the element.
            if (element == null || string.IsNullOrEmpty(parameterName))
            {
                return false;
            }

            return element.SetParameterValue(parameterName, value);
        }

        /// <summary>
        /// A null element gives false.
        /// </summary>
        public static bool SetParameterValue(Element element, BuiltInParameter builtInParameter, object value) => element != null && element.SetParameterValue(builtInParameter, value);

        public static double GetParameterValueAsDoubleNotNullable(this Element element, BuiltInParameter builtInParameter) => ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, builtInParameter);

        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(this Element element, string parameterName)
        {
            return AsDouble(GetParameter(element, parameterName, true));
        }

        /// <summary>
        /// Any nonzero value reads true. A double value is rounded first, so 0.4 reads false and
        /// 0.6 reads true.
        /// </summary>
        public static bool GetParameterValueInstaceOrTypeBooleanNotNulable(this Element element, string parameterName)
        {
            return AsInteger(GetParameter(element, parameterName, true)) != 0;
        }

        public static int GetParameterValueInstaceOrTypeIntNotNulable(this Element element, string parameterName)
        {
            return AsInteger(GetParameter(element, parameterName, true));
        }

        /// <summary>
        /// The plain reads look only at the instance parameter and never fall back to the type's.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element element, string parameterName)
        {
            return AsInteger(GetParameter(element, parameterName, false)) != 0;
        }

        public static double GetParameterValueAsDoubleNotNullable(this Element element, string parameterName)
        {
            return AsDouble(GetParameter(element, parameterName, false));
        }

        public static string GetParameterValueAsString(this Element element, string parameterName)
        {
            return AsString(GetParameter(element, parameterName, false));
        }

        public static string GetParameterValueAsString(Element element, BuiltInParameter parameter)
        {
            return AsString(element?.get_Parameter(parameter));
        }

        /// <summary>
        /// The element's parameter of that name or, with instanceOrType, its type's.
        /// </summary>
        internal static Parameter LookupParameter(Element element, string parameterName, bool instanceOrType)
        {
            if (element == null || string.IsNullOrEmpty(parameterName))
            {
                return null;
            }

            Parameter parameter = element.LookupParameter(parameterName);
            // The type is consulted only when the instance has no parameter of that name, so an
            // instance parameter wins even when its value is empty.
            if (parameter == null && instanceOrType)
            {
                parameter = element.GetObjectTypeAsElement()?.LookupParameter(parameterName);
            }

            return parameter;
        }

        private static Parameter GetParameter(Element element, string parameterName, bool instanceOrType)
        {
            ElementPersistedParameterPlusMemoryCacheProvider provider = _cachedParametersProvider;
            // The cache answers only for the element it was made for and only when a name is
            // given; any other element takes the ordinary lookup.
            if (provider != null && provider.IsFor(element) && !string.IsNullOrEmpty(parameterName))
            {
                return provider.GetParameter(parameterName, instanceOrType);
            }

            return LookupParameter(element, parameterName, instanceOrType);
        }

        private static double AsDouble(Parameter parameter)
        {
            // Double storage is returned as it is and integer storage is widened. Text is parsed
            // with the invariant culture, so "2.5" reads 2.5 while "2,5" fails and gives 0. Any
            // other storage, or a missing parameter, reads 0.
            switch (parameter?.StorageType)
            {
                case StorageType.Double:
                    return parameter.AsDouble();
                case StorageType.Integer:
                    return parameter.AsInteger();
                case StorageType.String:
                    return double.TryParse(parameter.AsString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Text storage is not parsed here, so a text parameter reads 0. Doubles round to the
        /// nearest integer with halves going to even: 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        private static int AsInteger(Parameter parameter)
        {
            switch (parameter?.StorageType)
            {
                case StorageType.Integer:
                    return parameter.AsInteger();
                case StorageType.Double:
                    return (int)System.Math.Round(parameter.AsDouble());
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Null text becomes empty. Other storage types return the formatted value string, for
        /// example a length with its unit, or empty when there is none.
        /// </summary>
        private static string AsString(Parameter parameter)
        {
            switch (parameter?.StorageType)
            {
                case StorageType.String:
                    return parameter.AsString() ?? string.Empty;
                case null:
                    return string.Empty;
                default:
                    return parameter.AsValueString() ?? string.Empty;
            }
        }
    }
}
