/*
 * Provides the selection filters used to pick host elements for smart details.
 * SmartDetailsSelectionFilter first asks SmartDetailSupportedCategories whether the element's
 * category is supported, then applies per-kind rules: walls, parts and roofs are delegated to
 * dedicated checks, fabrication parts pass, and some family instances are judged by their host and
 * family placement type. When linked placement is supported, link instances pass the element check
 * and AllowReference tests the linked element itself. SmartDetailsCreateGravityPointFilter
 * combines this filter with a category filter for structural framing and generic models through
 * LogicalOrSelectionFilter.
 */
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class SmartDetailsSelectionFilter : ISelectionFilter
    {
        private readonly Document _doc;

        public SmartDetailsSelectionFilter(Document doc)
        {
            _doc = doc;
        }

        public bool AllowElement(Element elem)
        {
            // Link instances pass at element level; the element inside the link is checked later
            // in AllowReference.
            if (SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported() && elem.IsElementOfCategory(BuiltInCategory.OST_RvtLinks))
            {
                return true;
            }
            try
            {
                // Elements in unsupported categories are rejected; any exception during the checks
                // also ends in false.
                if (SmartDetailSupportedCategories.IsCategorySupported(elem))
                {
                    return IsSuportedCategoryElementValid(elem);
                }
                return false;
            }
            catch
            {
            }
            return false; 
        }

        public bool AllowReference(Reference r, XYZ p)
        {
            if (SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported())
            {
                 var element = _doc.GetElement(r);
                 if (element is RevitLinkInstance link)
                 { 
                     // The linked element replaces the link instance, so AllowElement checks the
                     // element picked inside the link.
                     element = link.GetLinkDocument().GetElement(r.LinkedElementId);
                 }
                 return AllowElement(element);
            }
            // Without linked support, references are refused even for host-document elements.
            return false;
        }

        private bool IsSuportedCategoryElementValid(Element elem)
        { 
            var builtInCat = elem.Category.GetBuiltInCategory();
            if (builtInCat == BuiltInCategory.OST_Walls)
            {
                return SmartDetailSupportedCategories.IsWallSupportedForDetails(elem as Wall);
            }

            if (builtInCat == BuiltInCategory.OST_Parts)
            {
                return SmartDetailSupportedCategories.IsPartSupportedForDetails(elem);
            }

            // Roofs are recognised by type rather than category.
            if (elem is RoofBase)
            {
                return SmartDetailSupportedCategories.IsRoofSupportedForDetailsHost(elem as RoofBase, true);
            }

            // Fabrication parts in a supported category are accepted without further checks.
            if (elem is FabricationPart)
            {
                return true;
            }

            if (elem is FamilyInstance)
            {
                // Family instances in other categories skip this block and are accepted at the
                // end.
                if (   builtInCat == BuiltInCategory.OST_GenericModel 
                    || builtInCat == BuiltInCategory.OST_StructuralFraming 
                    || builtInCat == BuiltInCategory.OST_StructuralColumns)
                {
                    FamilyInstance famInstance = elem as FamilyInstance;
                    // Unhosted instance: any placement type other than WorkPlaneBased or
                    // OneLevelBased is accepted. For those two types, only structural framing
                    // passes in this branch. Example: a work-plane-based generic model with no
                    // host is rejected, while a work-plane-based framing member is accepted.
                    if (famInstance.Host == null)
                    {
                        if (famInstance.Symbol.Family.FamilyPlacementType != FamilyPlacementType.WorkPlaneBased
                            && famInstance.Symbol.Family.FamilyPlacementType != FamilyPlacementType.OneLevelBased)
                        {
                            return true;
                        } 
                        if (builtInCat == BuiltInCategory.OST_StructuralFraming || builtInCat == BuiltInCategory.OST_Walls)
                        {
                            return true; 
                        } 
                        return false;
                    }
                    if (famInstance.Host != null)
                    {
                        // Hosted framing is accepted when its host has no persisted IHInfo record.
                        // Otherwise it is accepted only when it is hosted by a Level and is not
                        // work-plane based.
                        if (builtInCat == BuiltInCategory.OST_StructuralFraming || builtInCat == BuiltInCategory.OST_Walls)
                        {
                            if (IHInfo.GetPersisted(famInstance.Host) == null)
                            {
                                return true;
                            }

                            if (famInstance.Host is Level && famInstance.Symbol.Family.FamilyPlacementType != FamilyPlacementType.WorkPlaneBased)
                            {
                                return true;
                            }

                            return false;

                        }
                        // Hosted generic models and columns pass only when the host is a Level and
                        // the family is not work-plane based.
                        if (famInstance.Host is Level && famInstance.Symbol.Family.FamilyPlacementType != FamilyPlacementType.WorkPlaneBased)
                        {
                            return true;
                        }
                        return false; 
                    } 
                    return false;
                }
            }
            // Supported-category elements not matched by any rule above are accepted.
            return true; 

        }
    }
    /// <summary>
    /// Selection filter for creating gravity points; it accepts what SmartDetailsSelectionFilter
    /// accepts and also the categories in _additionalFilter.
    /// </summary>
    public class SmartDetailsCreateGravityPointFilter : NestedSelectionFilter
    {
        private readonly ISelectionFilter _additionalFilter = new EltaTo.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_GenericModel }, false, null); 

        public SmartDetailsCreateGravityPointFilter(Document doc)
        {
            // Filter comes from the base class and must be set here, since the base class
            // evaluates through it.
            Filter = new LogicalOrSelectionFilter(new SmartDetailsSelectionFilter(doc),_additionalFilter);
        }
    }
}
