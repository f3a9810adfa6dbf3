using System.Globalization;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters.ParameterValues.Integer
{
    /// <summary>
    /// Reads and writes, as a whole number, the value of the parameter
    /// its ParameterProvider finds on an element.
    /// </summary>
    public class IntegerByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public IntegerByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        /// <summary>
        /// Null when there is no such parameter or it does not hold a whole number.
        /// </summary>
        public object Provide(Element item)
        {
            var parameter = ParameterProvider?.Provide(item);
            if (parameter == null || parameter.StorageType != StorageType.Integer)
            {
                return null;
            }

            return parameter.AsInteger();
        }

        /// <summary>
        /// False when there is no such whole number parameter, it is read only, or the value is no
        /// number.
        /// </summary>
        public bool SetValue(Element item, object value)
        {
            var parameter = ParameterProvider?.Provide(item);
            if (parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.Integer || value == null)
            {
                return false;
            }

            try
            {
                return parameter.Set(System.Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}
