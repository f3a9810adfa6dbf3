/*
 * Accepts parts whose original category is one of the framing tool's categories and that are
 * neither split nor excluded. It does no layer check, and references are always refused.
 */
using System;
using System.Collections.Generic;
using EltaTo.ElementUtils.PartUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class NonFramedPartSelectionFilter : ISelectionFilter
    {
        private readonly List<long>
            _builtinCategoriesOfFramingTool;

        public NonFramedPartSelectionFilter()
        {
            // The category list is read once here and reused for every element checked.
            _builtinCategoriesOfFramingTool = GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false);
        }

        public bool AllowElement(Element elem)
        {
            if (elem is Part part && _builtinCategoriesOfFramingTool.Contains(part.OriginalCategoryId.IntOrLong()) &&
                !part.IsPartSplit() && !part.IsPartExcluded())
            {
                return true;
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
