using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    /// <summary>
    /// Finds the elements whose ends may touch a point, leaving out the element asked from.
    /// </summary>
    public interface IElementNeaerPointDetector
    {
        IEnumerable<Element> GetElementsNearEnd(XYZ location, Document doc, ElementId exclude);
    }
}
