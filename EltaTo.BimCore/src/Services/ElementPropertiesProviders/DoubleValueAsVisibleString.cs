using System;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.ElementPropertiesProviders
{
    /// <summary>
    /// The double value of the parameter its ParameterProvider finds, written as the user would see
    /// it in the given unit, rounding and accuracy, then passed through the given text conversion.
    /// The value is calculated and cannot be set.
    /// </summary>
    public class DoubleValueAsVisibleString : IValueGeterAndSetter<Element, Parameter, object>
    {
        private readonly Units _units;
        private readonly ForgeTypeId _specTypeId;
        private readonly Func<string, string> _textConversion;

        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public DoubleValueAsVisibleString(IValueProvider<Element, Parameter> parameterProvider,
            Document doc,
            ForgeTypeId specTypeId,
            UnitSystem unitSystem,
            ForgeTypeId unitTypeId,
            RoundingMethod roundingMethod,
            double accuracy,
            Func<string, string> textConversion)
        {
            ParameterProvider = parameterProvider;
            _specTypeId = specTypeId;
            _textConversion = textConversion;
            _units = new Units(unitSystem);
            _units.SetFormatOptions(specTypeId, new FormatOptions(unitTypeId)
            {
                Accuracy = accuracy,
                RoundingMethod = roundingMethod
            });
        }

        /// <summary>
        /// Null when the element has no such parameter or it holds no number.
        /// </summary>
        public object Provide(Element item)
        {
            var parameter = ParameterProvider?.Provide(item);
            if (parameter == null || parameter.StorageType != StorageType.Double)
            {
                return null;
            }

            var text = UnitFormatUtils.Format(_units, _specTypeId, parameter.AsDouble(), false);
            return _textConversion == null ? text : _textConversion(text);
        }

        public bool SetValue(Element item, object value)
        {
            return false;
        }
    }
}
