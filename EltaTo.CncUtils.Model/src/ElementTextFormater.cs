/*
 * Supplies the text that identifies a CNC element and the name of its export file. Both come from
 * the FM sort mark: GetIdenifyingText reads it from the element, and GetExportFileName returns the
 * sort mark it is passed.
 */
using EltaTo.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model
{
    public class ElementTextFormater
    {
        private readonly SimpleCncExportConfiguration _exportConfiguration;

        public ElementTextFormater(SimpleCncExportConfiguration exportConfiguration)
        {
            _exportConfiguration = exportConfiguration;
        }

        public string GetIdenifyingText(CNCElement cncElement, string options)
        {
            // A null element yields string.Empty rather than null; a non-null element yields its
            // FM_SortMark as stored.
            if (cncElement != null)
            {
                return cncElement.FM_SortMark;
            }

            return string.Empty;
        }

        public string GetExportFileName(Element cncHost, string defaultName, string fmSortMark)
        {
            return fmSortMark;
        }
    }
}
