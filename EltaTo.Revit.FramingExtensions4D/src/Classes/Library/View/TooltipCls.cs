using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Tooltips of the library windows, in the current language.
    /// </summary>
    public static class TooltipCls
    {
        public static string FramesAdditionalTypesLoadMethodButton =>
            Localization.GetString("tooltipFramesAdditionalTypesLoadMethodButton",
                "Loads further frame types from the library, beyond the selected catalogs");
    }
}
