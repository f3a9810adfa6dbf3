using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.ElementFilterProviders
{
    /// <summary>
    /// The host filter that passes the elements of the categories, types left out.
    /// </summary>
    public class CategoryNotTypeElementsFilterProvider : IValueProvider<List<BuiltInCategory>, ElementFilter>
    {
        public ElementFilter Provide(List<BuiltInCategory> categories)
        {
            return new LogicalAndFilter(new ElementMulticategoryFilter(categories), new ElementIsElementTypeFilter(true));
        }
    }
}
