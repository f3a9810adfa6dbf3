using System.Globalization;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters.ParameterValues.Double
{
    /// <summary>
    /// Reads and writes, as a number in the host's internal units, the value of the parameter
    /// its ParameterProvider finds on an element.
    /// </summary>
    public class DoubleByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public DoubleByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        /// <summary>
        /// Null when there is no such parameter or it does not hold a number.
        /// </summary>
        public object Provide(Element item)
        {
            var parameter = ParameterProvider?.Provide(item);
            if (parameter == null || parameter.StorageType != StorageType.Double)
            {
                return null;
            }

            return parameter.AsDouble();
        }

        /// <summary>
        /// False when there is no such number parameter, it is read only, or the value is no
        /// number.
        /// </summary>
        public bool SetValue(Element item, object value)
        {
            var parameter = ParameterProvider?.Provide(item);
            if (parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.Double || value == null)
            {
                return false;
            }

            try
            {
                return parameter.Set(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}
