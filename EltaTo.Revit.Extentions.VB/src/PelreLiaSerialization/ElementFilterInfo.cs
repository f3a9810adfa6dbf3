using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.VB.PelreLiaSerialization
{
    /// <summary>
    /// What a filter tree node stands for: the level its elements are limited to, when it is a
    /// level node.
    /// </summary>
    public class ElementFilterInfo
    {
        public Level Level;
    }
}
