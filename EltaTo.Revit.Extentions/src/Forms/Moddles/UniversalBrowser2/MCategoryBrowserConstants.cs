/*
 * Holds two public static strings, "Title" and "HashCode"; they are not readonly, so any code can
 * reassign them for all later readers.
 */
namespace EltaTo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    public class MCategoryBrowserConstants
    {
        public MCategoryBrowserConstants()
        {
        }
        public static string ColumnName_Title = "Title";
        public static string ColumnName_HashCode = "HashCode";
    }
}
