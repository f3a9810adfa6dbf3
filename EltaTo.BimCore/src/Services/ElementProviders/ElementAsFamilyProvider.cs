using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// The family of a family instance or family type; null for other elements.
    /// </summary>
    public class ElementAsFamilyProvider : IValueProvider<Element, Element>
    {
        public Element Provide(Element item)
        {
            switch (item)
            {
                case FamilyInstance instance:
                    return instance.Symbol?.Family;
                case FamilySymbol symbol:
                    return symbol.Family;
                case Family family:
                    return family;
                default:
                    return null;
            }
        }
    }
}
