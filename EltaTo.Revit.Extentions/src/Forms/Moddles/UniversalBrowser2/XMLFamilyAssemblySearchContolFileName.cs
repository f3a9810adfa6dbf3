/*
 * Keeps one process-wide file name for settings XML. Any assignment replaces the default for every
 * later reader.
 */
namespace EltaTo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    public static class XMLFamilyAssemblySearchContolFileName
    {
        private static string _xmlFileName = "FamilySearchAssemblyContolSettings.xml";

        public static string XmlFileName
        {
            get { return _xmlFileName; }
            // The value is stored as given, including null or empty, with no check.
            set { _xmlFileName = value; }
        }
    }
}
