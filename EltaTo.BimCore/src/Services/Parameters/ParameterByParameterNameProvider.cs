using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters
{
    /// <summary>
    /// Finds the element's own parameter of that name; null when the element is null or lacks it.
    /// </summary>
    public class ParameterByParameterNameProvider : IValueProvider<Element, Parameter>
    {
        private readonly string _name;

        public ParameterByParameterNameProvider(string name)
        {
            _name = name;
        }

        public Parameter Provide(Element item)
        {
            return item?.LookupParameter(_name);
        }
    }
}
