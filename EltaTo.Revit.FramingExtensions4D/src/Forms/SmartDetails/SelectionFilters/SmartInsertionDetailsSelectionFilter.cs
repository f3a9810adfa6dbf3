/*
 * Provides a selection filter that accepts elements
 * SmartDetailSupportedCategories.IsSuppordedDetail recognises as supported details. Any exception
 * during the check rejects the element. Every reference is accepted.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class SmartInsertionDetailsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            try
            {
                // Exceptions from the support check are swallowed and reported as rejection.
                return SmartDetailSupportedCategories.IsSuppordedDetail(elem);
            }
            catch
            {
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Always true, so reference-level acceptance depends entirely on the element test.
            return true;
        }
    }
}
