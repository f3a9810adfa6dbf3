/*
 * Declares a search for intersecting elements that passes each element and its transform to a
 * caller-supplied selector.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Searching.ElementSearchers
{
    public interface IElementSearcher
    {
        IEnumerable<T> GetIntersectingElements<T>(System.Func<Element, Transform, T> selector);
    }
}
