/*
 * Tries several parameter lookups in turn and returns the first non-null result, so callers can
 * fall back from one way of finding a parameter to the next; if every provider gives null, so does
 * this.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters
{
    /// <summary>
    /// Asks its providers in order and gives the first parameter found on the element.
    /// </summary>
    public class MultiParameterProvider : IValueProvider<Element, Parameter>
    {
        private readonly List<IValueProvider<Element, Parameter>> _providers;

        public MultiParameterProvider(List<IValueProvider<Element, Parameter>> providers)
        {
            _providers = providers;
        }

        public Parameter Provide(Element item)
        {
            foreach (var provider in _providers)
            {
                // A null provider in the list is skipped. The list itself must not be null, or the
                // foreach throws.
                var parameter = provider?.Provide(item);
                if (parameter != null)
                {
                    return parameter;
                }
            }

            return null;
        }
    }
}
