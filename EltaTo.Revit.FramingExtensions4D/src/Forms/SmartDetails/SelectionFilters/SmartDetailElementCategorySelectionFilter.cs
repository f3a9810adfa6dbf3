/*
 * Provides a selection filter that accepts non-type elements whose category is in a fixed set of
 * built-in categories. Generic Model elements must additionally be family instances of a
 * curve-driven structural or curve-based family. References are never accepted.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Utilities.Extensions;
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class SmartDetailElementCategorySelectionFilter : ISelectionFilter
    {
        private readonly HashSet<BuiltInCategory> _allowedCategories;

        public SmartDetailElementCategorySelectionFilter(BuiltInCategory bic)
        {
            // A single-category filter holds its own one-element set.
            _allowedCategories = new HashSet<BuiltInCategory>(){bic};
        }

        public SmartDetailElementCategorySelectionFilter(HashSet<BuiltInCategory> allowedCategories)
        {
            // The caller's set is kept, not copied, so later changes to it change what this filter
            // accepts.
            _allowedCategories = allowedCategories;
        }

        public virtual bool AllowElement(Element element)
        {
            // Element types and elements without a category are rejected up front.
            if (element != null && !(element is ElementType) && element.Category != null)
            {
                foreach (var builtInCategory in _allowedCategories)
                {
                    // The enum value is compared with the category id's integer value, so only
                    // built-in categories can match.
                    if ((int)builtInCategory == element.Category.Id.IntOrLong())
                    {
                        if (builtInCategory == BuiltInCategory.OST_GenericModel)
                        {
                            // Generic Model elements that are not a FamilyInstance are
                            // rejected here.
                            var famInst = element as FamilyInstance;
                            // A Generic Model family instance passes only when its family's
                            // placement type is CurveDrivenStructural or CurveBased.
                            if (famInst == null
                                || famInst.Symbol.Family.FamilyPlacementType != FamilyPlacementType.CurveDrivenStructural  
                                && famInst.Symbol.Family.FamilyPlacementType != FamilyPlacementType.CurveBased)
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            // Always false, so only whole-element picks can succeed.
            return false;
        }
    }
}
