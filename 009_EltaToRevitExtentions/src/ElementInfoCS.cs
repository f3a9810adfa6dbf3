using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.Extentions
{
    /// <summary>
    /// What is known of an element for the browsers and marks: its level name and its space.
    /// With readLocation set, the space is looked up at once.
    /// </summary>
    public class ElementInfoCS
    {
        public ElementInfoCS(Element element, bool readLocation)
        {
            Element = element;
            Level = element.GetLevelName(element is AssemblyInstance);
            if (readLocation)
            {
                Space = (element as FamilyInstance)?.Space;
                if (Space == null && element.Location is LocationPoint locationPoint)
                {
                    Space = element.Document.GetSpaceAtPoint(locationPoint.Point);
                }
            }
        }

        public Element Element { get; }

        public string Level { get; }

        public Space Space { get; }
    }
}
