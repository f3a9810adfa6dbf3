using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.VB.PelreLiaSerialization
{
    /// <summary>
    /// An element shown in a grid row, with the level it stands on.
    /// </summary>
    public class ElementInfo
    {
        public Element Element;
        public Level Level;

        public ElementInfo(Element element)
        {
            Element = element;
            Level = element != null && element.LevelId != ElementId.InvalidElementId ? element.Document.GetElement(element.LevelId) as Level : null;
        }
    }
}
