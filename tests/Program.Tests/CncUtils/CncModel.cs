/*
 * Builds test documents whose project name and number, and members whose "FM SortMark" text
 * parameter, are set to given values, ready for the CNC naming tests.
 */
using Autodesk.Revit.DB;

namespace Program.Tests.CncUtils
{
    /// <summary>
    /// A document whose project information and members carry the values the CNC naming reads.
    /// </summary>
    internal static class CncModel
    {
        public static Document NewDocument(string projectName, string projectNumber)
        {
            var doc = new Document();
            // Both values are written through the built-in parameters of ProjectInformation, which
            // is where the naming items read them.
            doc.ProjectInformation.get_Parameter(BuiltInParameter.PROJECT_NAME).Set(projectName);
            doc.ProjectInformation.get_Parameter(BuiltInParameter.PROJECT_NUMBER).Set(projectNumber);
            return doc;
        }

        public static Element NewMember(Document doc, string sortMark)
        {
            var element = new Element(doc);
            // The parameter is added as text storage and set in the same expression, so the member
            // carries exactly this one sort mark.
            element.AddParameter(new InternalDefinition("FM SortMark", SpecTypeId.String.Text), StorageType.String).Set(sortMark);
            return element;
        }
    }
}
