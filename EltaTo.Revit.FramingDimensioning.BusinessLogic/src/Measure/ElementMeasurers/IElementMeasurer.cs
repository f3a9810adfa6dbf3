/*
 * Contract that turns one item into the dimensions made for it; because it is contravariant in T,
 * a measurer of a base type also serves derived items.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Dimensions one item.
    /// </summary>
    public interface IElementMeasurer<in T>
    {
        IEnumerable<Dimension> Measure(T item);
    }
}
