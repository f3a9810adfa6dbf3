using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions
{
    public static class BuiltInCategoryUtils
    {
        /// <summary>
        /// The built-in category of the id value.
        /// </summary>
        public static BuiltInCategory FromK(long categoryId)
        {
            return (BuiltInCategory)categoryId;
        }
    }
}
