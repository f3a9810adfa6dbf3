using Autodesk.Revit.DB;
using EltaTo.BimCore.Services.Parameters.ParameterValues;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters.ValueProviders
{
    /// <summary>
    /// Builds the value provider that finds a given parameter on any element and reads or writes it.
    /// </summary>
    public static class ParameterValueProviderFactory
    {
        /// <summary>
        /// A built-in parameter is found by its built-in id; any other by its name, shared or not as
        /// the given one is.
        /// </summary>
        public static IValueGeterAndSetter<Element, Parameter, object> Create(Parameter p)
        {
            IValueProvider<Element, Parameter> parameterProvider;

            if (p.Definition is InternalDefinition internalDefinition
                && internalDefinition.BuiltInParameter != BuiltInParameter.INVALID)
            {
                parameterProvider = new ParameterByBuiltInProvider(internalDefinition.BuiltInParameter);
            }
            else
            {
                parameterProvider = new ParameterByParameterNameProviderAndSharedOrNot(p.Definition.Name, p.IsShared);
            }

            return new ByParamValueProvider(parameterProvider);
        }
    }
}
