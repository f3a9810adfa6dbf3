/*
 * Selection filter for framing assemblies. A Generic Model element passes when it carries frame
 * assembly extended data. When nested elements are allowed, any other element passes if its owning
 * AssemblyInstance carries that data.
 */
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly
{
    public class FramingAssemblySelectionFilter : ISelectionFilter
    {
        private readonly bool _allowAssemblyNestedElements;

        public FramingAssemblySelectionFilter(bool allowAssemblyNestedElements)
        {
            _allowAssemblyNestedElements = allowAssemblyNestedElements;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                // Null elements and elements without a category are rejected before any category
                // check.
                if (elem?.Category != null)
                {
                    // A Generic Model element without the data is rejected outright; it never
                    // reaches the assembly check.
                    if (CategoryUtils.IsElementOfCategory(elem, BuiltInCategory.OST_GenericModel))
                    {
                        if (Classes.Assembly.Persistance.FrameAssemblyInfoPersistance.HasExtendedData(elem))
                        {
                            return true;
                        }
                    }
                    else if (_allowAssemblyNestedElements && elem.AssemblyInstanceId != ElementId.InvalidElementId)
                    {
                        // Loads the owning assembly; a lookup that does not yield an
                        // AssemblyInstance rejects the element.
                        if (CollectorUtils.GetElement(elem.Document, elem.AssemblyInstanceId) is AssemblyInstance ins && Classes.Assembly.Persistance.FrameAssemblyInfoPersistance.HasExtendedData(ins))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }
        /// <summary>
        /// References are always accepted, unlike the element check.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position) { return true; }
    }
}
