using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The type name of an element's type (of the element itself when it is a type), in place of
    /// the type's element id. The value is read from the type and cannot be set.
    /// </summary>
    public class TypeNameProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public object Provide(Element item)
        {
            var type = item as ElementType ?? item?.Document?.GetElement(item.GetTypeId()) as ElementType;
            return type?.Name;
        }

        public bool SetValue(Element item, object value)
        {
            return false;
        }
    }
}
