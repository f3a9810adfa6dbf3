using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Settings
{
    /// <summary>
    /// The categories of the elements that are framed as openings: doors, windows and the generic
    /// openings (generic models).
    /// </summary>
    public static class GlobalOpeningSettings
    {
        /// <summary>
        /// A generic opening, neither a door nor a window.
        /// </summary>
        public static bool IsNonDoorWindowOpening(BuiltInCategory bic)
        {
            return bic == BuiltInCategory.OST_GenericModel;
        }

        public static bool IsValidOpeningCategory(Element element)
        {
            var bic = element?.Category?.BuiltInCategory ?? BuiltInCategory.INVALID;
            return bic == BuiltInCategory.OST_Doors || bic == BuiltInCategory.OST_Windows || IsNonDoorWindowOpening(bic);
        }
    }
}
