using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    /// <summary>
    /// Gives the elements of a frame their numbers in the order the strategy sorts them, counting
    /// up from the start number.
    /// </summary>
    public interface INumberingStrategy
    {
        IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber);
    }
}
