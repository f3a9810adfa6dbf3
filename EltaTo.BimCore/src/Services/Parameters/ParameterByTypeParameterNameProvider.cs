using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters
{
    /// <summary>
    /// Finds the parameter of that name on the element's type; null when the element has no type
    /// or the type lacks it.
    /// </summary>
    public class ParameterByTypeParameterNameProvider : IValueProvider<Element, Parameter>
    {
        private readonly string _name;

        public ParameterByTypeParameterNameProvider(string name)
        {
            _name = name;
        }

        public Parameter Provide(Element item)
        {
            ElementId typeId = item?.GetTypeId();
            if (typeId == null || typeId == ElementId.InvalidElementId)
            {
                return null;
            }
            return item.Document.GetElement(typeId)?.LookupParameter(_name);
        }
    }
}
