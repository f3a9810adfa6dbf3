/*
 * Decides whether a ConnectionDirection may be offered for a connection rule, from its
 * ConnTypeSettings, the host category and the global SmartDetailsToolType. IsConnectionRuleAllowed
 * is a chain of early returns. It checks vertical-parallel types first, then L/T-family
 * directions. Those are allowed only for horizontal L/T join types whose host maps to the rule's
 * single category. Next come the category checks for intersection-point types and a restriction on
 * double-sided directions for framing and columns. The last step matches direction families to
 * horizontal, vertical, start/end and faces connection types. The static map pairs each host that
 * may have end connections with the category it connects to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class ConnectionEnumUtils
    {
        /// <summary>
        /// Key: a host category allowed to have L/T end connections. Value: the one category the
        /// rule must search. Structural columns pair with structural framing; the other hosts pair
        /// with themselves.
        /// </summary>
        private static readonly
            Dictionary<BuiltInCategory, BuiltInCategory> LTJoinsEnabledHostCatToConnectedCat =
                new Dictionary<BuiltInCategory, BuiltInCategory>
                {
                    { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Walls },
                    { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralFraming },
                    { BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralFraming },
                    { BuiltInCategory.OST_Parts, BuiltInCategory.OST_Parts },
                };

        /// <summary>
        /// Checks only whether the host is a key. The mapped value is not consulted.
        /// </summary>
        public static bool IsConfigurationOfCategoryIsAllowedToHaveEndConnections(BuiltInCategory bic)
        {
            return LTJoinsEnabledHostCatToConnectedCat.ContainsKey(bic);
        }


        public static bool IsConnectionRuleAllowed(ConnectionDirection connDirectionEnum, SDRule rule,
            BuiltInCategory hostCategory = (BuiltInCategory)(-1))
        {
            return IsConnectionRuleAllowed(connDirectionEnum, rule.ConnTypeSettings, hostCategory);
        }

        /// <summary>
        /// Each check returns early, so an earlier block's verdict wins over anything below it.
        /// </summary>
        public static bool IsConnectionRuleAllowed(ConnectionDirection connDirectionEnum, ConnTypeSettings connTypeSettings, BuiltInCategory hostCategory = (BuiltInCategory)(-1))
        {
            // VerticalParallelElementBelowAbove accepts only Top, Bottom and TopAndBottom,
            // regardless of categories or host.
            if (connTypeSettings.ConnectionType == ConnectionType.VerticalParallelElementBelowAbove)
            {
                return connDirectionEnum.IsTopBottomFull();
            }

            //Limited for sub cats of host category
            if (connTypeSettings.ConnectionType == ConnectionType.StrColumnToStrFramingJoins ) //Strictly sub joins
            {
                // Column-to-framing joins reject ST butt forms and STConnection. Every other
                // direction falls through to the general checks.
                if (connDirectionEnum.IsStButtConnection() || connDirectionEnum == ConnectionDirection.STConnection)
                    return false;
            }
            
            if (connDirectionEnum.IsEndConnection() || connDirectionEnum.IsConnection())
            {
                // Start/End-suffixed free, L and ST forms are never offered. FreeStart is rejected
                // here, while FreeEndPoint continues on to the checks below.
                if (connDirectionEnum.IsStartOrEndConnectionVariation())
                {
                    return false;
                }
                
                if (connTypeSettings.ConnectionType == ConnectionType.StrFramingJoins)
                {
                    if (connDirectionEnum.IsStButtConnection() || connDirectionEnum == ConnectionDirection.STConnection)
                        return false;
                }
                 
                if (connTypeSettings.ConnectionType.IsHorizontal() && connTypeSettings.ConnectionType.IsLtJoins())
                {
                    // The host must be a map key, and the rule must search exactly one category
                    // equal to the host's mapped value. Host OST_Walls with {OST_Walls} passes.
                    // Host OST_Walls with {OST_Walls, OST_Floors} fails, because Count is 2.
                    var lTJoinCondition = LTJoinsEnabledHostCatToConnectedCat.ContainsKey(hostCategory) && connTypeSettings.Categories.Count == 1 && LTJoinsEnabledHostCatToConnectedCat[hostCategory] == connTypeSettings.Categories.FirstOrDefault();
                    //Disallow free ends to column-beam   and F to F
                    if (lTJoinCondition && hostCategory == BuiltInCategory.OST_StructuralColumns) hostCategory = BuiltInCategory.OST_StructuralFraming; 
                    // A column host was already remapped to framing on the line above. So for
                    // column or framing hosts, free and end-180 directions are rejected. For
                    // example, host OST_StructuralColumns with {OST_StructuralFraming} allows
                    // LConnection but rejects FreeEndPoint.
                    if (lTJoinCondition &&  hostCategory == BuiltInCategory.OST_StructuralFraming) {  
                        lTJoinCondition = !connDirectionEnum.IsFreeOrEnd180Connection();
                    }
                    
                    return lTJoinCondition;
                }

                // An L/T-family direction under a type that is not a horizontal L/T join type is
                // always rejected.
                return false;
            }
            
            // Conversely, L/T join types reject every direction outside the L/T families.
            if (connTypeSettings.ConnectionType.IsLtJoins())
            {
                return false;
            }
            
            
            // Intersection-point types need at least one category from the global intersection
            // list. Own-nested types also require every category to be family-based or an
            // available searching category.
            if (connTypeSettings.ConnectionType.IsConnectedByIntersectionPointBased())
            {
                if (!connTypeSettings.Categories.Any(c =>
                        SmartDetailsGlobalSettings.GetSmartDetailsIntersectionCategories().Contains(c)))
                {
                    return false;
                }

                if (connTypeSettings.ConnectionType.IsOwnNestedConnection())
                {
                    if (!connTypeSettings.Categories.All(c =>
                            SmartDetailSupportedCategories.IsFamilyBasedCategory(c, false) ||
                            SmartDetailSupportedCategories.IsAvailableSearchingCategory(c)))
                    {
                        return false;
                    }
                }
            }

            
            //Limited search for MEPHanges
            if (!SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() && connTypeSettings.Categories.Any())
            {
                //.Prevent selecting framing / canPart - Framing for TB and LR.  
                if (connTypeSettings.Categories.All(c =>
                        c == BuiltInCategory.OST_StructuralColumns ||
                        c == BuiltInCategory.OST_StructuralFraming))
                {
                    // Outside MEP hangers, a rule that searches only columns or framing cannot use
                    // TopAndBottom or LeftAndRight. Single sides such as Top still pass. An empty
                    // category list skips this check because of the Any test.
                    if (connDirectionEnum == ConnectionDirection.TopAndBottom ||
                        connDirectionEnum == ConnectionDirection.LeftAndRight)
                    {
                        return false;
                    }
                }
            }

            
                  
            //Do not allow library families and framings to Faces
            if (connTypeSettings.ConnectionType != ConnectionType.TopAndBottomFaces && connTypeSettings.ConnectionType != ConnectionType.StartAndEndFaces )
            { 
               
                    //Disallow floor to host floor perimeter Vertical connection deleting zero offset control - It takes long to come.
                    if (connTypeSettings.ConnectionType.IsHorizontal())
                    {
                        // A floor host with the FloorPerimeter type accepts any direction.
                        if (hostCategory == BuiltInCategory.OST_Floors && connTypeSettings.ConnectionType ==
                            ConnectionType.FloorPerimeter)
                        {
                            return true;
                        }

                        // For MEP hangers, the combo-box view model decides instead of the side
                        // family.
                        if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                            return SearchingRuleClassComboBoxVm.IsConnectionDirectionAllowed(connDirectionEnum);
                        return connDirectionEnum.IsLeftRightFull();
                    }

                    if (connTypeSettings.ConnectionType.IsVertical())
                    {
                        if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                            return SearchingRuleClassComboBoxVm.IsConnectionDirectionAllowed(connDirectionEnum);
                        return connDirectionEnum.IsTopBottomFull();
                    }

                    // Start/end types accept Start, End and StartAndEnd.
                    if (connTypeSettings.ConnectionType.IsStartEnd() ||
                        connTypeSettings.ConnectionType == ConnectionType.StartEndVirtualIntersection)
                    {
                        return connDirectionEnum.IsStartEndFull();
                    }
            }
            else
            {
                // Each faces type accepts only its one combined direction: StartAndEnd for
                // StartAndEndFaces, TopAndBottom for TopAndBottomFaces.
                if (connTypeSettings.ConnectionType == ConnectionType.StartAndEndFaces)
                    return connDirectionEnum == ConnectionDirection.StartAndEnd;
                return connDirectionEnum == ConnectionDirection.TopAndBottom;
            }

            // A type matching none of the families above rejects every direction.
            return false;
           
        }

        /// <summary>
        /// Matches exact lowercase strings, so "Ducts" returns false while "ducts" returns true.
        /// </summary>
        public static bool IsNotConnectableCategory(string category)
        {
            return category == "cable trays" //name DisplayName ShortName
                   || category == "ducts"
                   || category == "pipes"
                   || category == "curtain panels"
                   || category == "floors"
                   || category == "structural foundations"
                ;
        }
    }
}
