using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters.ParameterValues.String
{
    /// <summary>
    /// The value of the parameter its ParameterProvider finds on an element, as text: a text
    /// parameter gives its text, any other the value as the host shows it. Null when there is no
    /// such parameter. Text is written only to a text parameter.
    /// </summary>
    public class StringByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public StringByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public object Provide(Element item)
        {
            var parameter = ParameterProvider?.Provide(item);
            if (parameter == null)
            {
                return null;
            }

            return parameter.StorageType == StorageType.String
                ? parameter.AsString()
                : parameter.AsValueString();
        }

        /// <summary>
        /// False when there is no such text parameter or it is read only.
        /// </summary>
        public bool SetValue(Element item, object value)
        {
            var parameter = ParameterProvider?.Provide(item);
            if (parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.String)
            {
                return false;
            }

            return parameter.Set(value?.ToString());
        }
    }
}
