using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Filtering.ElementFilters
{
    /// <summary>
    /// An element belongs when its name starts with one of the beginnings. With an ElementCaster
    /// the name is read from the element it gives (for example the family of an instance).
    /// </summary>
    public class ElementNameStartWithFilter : IFilter<Element>
    {
        private readonly List<string> _beginnings;

        public ElementNameStartWithFilter(List<string> beginnings)
        {
            _beginnings = beginnings;
        }

        public IValueProvider<Element, Element> ElementCaster { get; set; }

        public bool Belongs(Element element)
        {
            string name = (ElementCaster != null ? ElementCaster.Provide(element) : element)?.Name;
            return name != null && _beginnings.Any(b => !string.IsNullOrEmpty(b) && name.StartsWith(b, StringComparison.Ordinal));
        }
    }
}
