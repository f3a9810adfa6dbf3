using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.ElementPropertiesProviders
{
    /// <summary>
    /// The structural material type of a family instance (its name), read from the instance rather
    /// than from a parameter; null for other elements. The value is calculated and cannot be set.
    /// </summary>
    public class FamilyInstanceStructuralMaterialTypeValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public object Provide(Element item)
        {
            return (item as FamilyInstance)?.StructuralMaterialType.ToString();
        }

        public bool SetValue(Element item, object value)
        {
            return false;
        }
    }
}
