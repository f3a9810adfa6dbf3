/*
 * Returns every non-type element of one fixed category in whichever document is passed, so a
 * single instance can be reused across several documents.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// The elements (not types) of the category in a document.
    /// </summary>
    public class ElementsProviderOfCategory : IValueProvider<Document, List<Element>>
    {
        private readonly BuiltInCategory _category;

        public ElementsProviderOfCategory(BuiltInCategory category)
        {
            _category = category;
        }

        public List<Element> Provide(Document item)
        {
            // ToList comes from LINQ over the collector and builds a new list on each call.
            return new FilteredElementCollector(item).OfCategory(_category).WhereElementIsNotElementType().ToList();
        }
    }
}
