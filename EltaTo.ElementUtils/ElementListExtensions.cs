using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ElementListExtensions
    {
        public static List<ElementId> ConvertToListOfIds(this List<Element> elements)
        {
            return elements.Where(element => element != null).Select(element => element.Id).ToList();
        }
    }
}
