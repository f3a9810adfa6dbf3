using System;
using System.Globalization;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters.ParameterValues
{
    /// <summary>
    /// Reads and writes the value of the parameter its ParameterProvider finds on an element, in the
    /// form the parameter stores it (double, int, string or ElementId).
    /// </summary>
    public class ByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public ByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        /// <summary>
        /// Null when there is no such parameter on the element.
        /// </summary>
        public object Provide(Element item)
        {
            var parameter = ParameterProvider?.Provide(item);
            if (parameter == null)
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
        /// False when there is no such parameter, it is read only, or the host refuses the value.
        /// </summary>
        public bool SetValue(Element item, object value)
        {
            var parameter = ParameterProvider?.Provide(item);
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }

            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return parameter.Set(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case StorageType.Integer:
                    return parameter.Set(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                case StorageType.String:
                    return parameter.Set(value?.ToString());
                case StorageType.ElementId:
                    return value is ElementId id && parameter.Set(id);
                default:
                    return false;
            }
        }
    }
}
