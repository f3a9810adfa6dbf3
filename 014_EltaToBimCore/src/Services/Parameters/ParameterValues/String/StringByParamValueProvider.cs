using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters.ParameterValues.String
{
    /// <summary>
    /// The value of the parameter its ParameterProvider finds on an element, as text: a text
    /// parameter gives its text, any other the value as the host shows it. Null when there is no
    /// such parameter.
    /// </summary>
    public class StringByParamValueProvider : IValueProvider<Element, object>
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
    }
}
