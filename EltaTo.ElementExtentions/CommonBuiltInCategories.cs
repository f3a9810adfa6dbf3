using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// Id values of the host categories the tools work with.
    /// </summary>
    public static class CommonBuiltInCategories
    {
        public const long STRUCTURAL_FRAMING = (long)BuiltInCategory.OST_StructuralFraming;
    }
}
