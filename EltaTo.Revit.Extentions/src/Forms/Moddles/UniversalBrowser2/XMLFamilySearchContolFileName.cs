/*
 * Keeps one process-wide settings XML file name. Any assignment replaces the default for every
 * later reader.
 */
namespace EltaTo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    public static class XMLFamilySearchContolFileName
    {
        private static string _xmlFileName = "FamilySearchContolSettings.xml";

        public static string XmlFileName
        {
            get { return _xmlFileName; }
            set { _xmlFileName = value; }
        }

    }
}
