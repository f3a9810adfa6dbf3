/*
 * Wraps one fixed element as an IProvider<Element> for code that expects a provider; Provide
 * returns the same instance on every call, null included.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// Provides the one element it was given.
    /// </summary>
    public class ElementProvider<T> : IProvider<Element> where T : Element
    {
        private readonly T _element;

        public ElementProvider(T element)
        {
            _element = element;
        }

        public Element Provide()
        {
            return _element;
        }
    }
}
