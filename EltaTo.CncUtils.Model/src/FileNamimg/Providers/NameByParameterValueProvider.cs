/*
 * A name choice that turns the value of a wrapped ValueProvider into text, with a null value
 * giving an empty string. Subclasses set Name, Guid and ValueProvider, and ValueProvider must be
 * set before Provide is called.
 */
using System;
using EltaTo.BimCore.Services.Parameters.ParameterValues.String;
using EltaTo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model.FileNamimg.Providers
{
    public class NameByParameterValueProvider : INameProvider<Element>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public IValueProvider<Element, object> ValueProvider { get; set; }

        public virtual string Provide(Element item)
        {
            return ValueProvider.Provide(item)?.ToString() ?? "";
        }
    }
}
