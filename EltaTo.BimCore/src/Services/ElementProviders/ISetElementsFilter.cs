/*
 * Fluent step that adds an extra element filter and returns T for chaining.
 */
using Autodesk.Revit.DB;

using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.BimCore.Services.ElementProviders
{
    public interface ISetElementsFilter<T>
    {
        T WithAdditionalFilter(IFilter<Element> multiFilter);
    }
}
