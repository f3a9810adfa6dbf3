/*
 * Builds the pick filter for openings of one kind. The opening filter's test, limited to framed
 * hosts on request, is handed to a predicates filter together with a category test for the kind.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Settings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    /// <summary>
    /// The pick filter for the openings a configuration of an opening kind applies to: doors,
    /// windows, or the other (system) openings; an undefined kind takes any opening.
    /// </summary>
    public static class OpeningSelectionFilterFactory
    {
        public static ISelectionFilter GetSelectionFilter(WallOpeningType openingType, bool onlyInFramedHosts)
        {
            var openingFilter = new OpeningSelectionFilter(onlyInFramedHosts);
            return new PredicatesSelectionFilter(openingFilter.AllowElement, element => IsOfType(element, openingType));
        }

        private static bool IsOfType(Element element, WallOpeningType openingType)
        {
            // An element without a category is read as INVALID, so it never matches doors or
            // windows.
            var bic = element.Category?.BuiltInCategory ?? BuiltInCategory.INVALID;
            switch (openingType)
            {
                case WallOpeningType.Door:
                    return bic == BuiltInCategory.OST_Doors;
                case WallOpeningType.Window:
                    return bic == BuiltInCategory.OST_Windows;
                case WallOpeningType.SystemOpening:
                    // Whether a category counts as an opening other than a door or window is
                    // decided by the global opening settings.
                    return GlobalOpeningSettings.IsNonDoorWindowOpening(bic);
                default:
                    // Kinds not listed here pass every element to the opening filter's test.
                    return true;
            }
        }
    }
}
