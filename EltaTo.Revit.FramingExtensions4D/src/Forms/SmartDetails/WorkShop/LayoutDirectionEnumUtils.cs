/*
 * Decides whether a layout direction may be offered for a rule. Auto, Start, End and StartEnd are
 * accepted for every rule. RealIntersection, ByGravityPoint and ConnectionCenter are added only
 * when the rule and tool settings meet the conditions below.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class LayoutDirectionEnumUtils
    {
        public static bool IsLayoutDirectionAllowed(
            LayoutDirection layoutdirectionEnum,
            SDRule rule,
            bool isLayout = true)
        {
            bool isAllowed = layoutdirectionEnum == LayoutDirection.Auto ||
                        layoutdirectionEnum == LayoutDirection.End ||
                        layoutdirectionEnum == LayoutDirection.Start ||
                        layoutdirectionEnum == LayoutDirection.StartEnd;

            // When isLayout is true, RealIntersection is refused even for a point-based
            // virtual-intersection rule. It is accepted only when isLayout is false.
            if (!isLayout && AllowRealIntersectionAsYLayout(rule))
            {
                isAllowed = isAllowed || layoutdirectionEnum== LayoutDirection.RealIntersection;
            }

            if (rule.IsPointBased() && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
            {
                isAllowed = isAllowed || layoutdirectionEnum == LayoutDirection.ByGravityPoint;
            }

            // ConnectionCenter needs both a height or side point rule and a FloorPerimeter
            // connection type.
            if (rule.IsHeightPointRuleUI()||rule.IsSidePointRuleUI())
            {
                if (rule.ConnTypeSettings.ConnectionType == ConnectionType.FloorPerimeter)
                {
                    isAllowed = isAllowed||layoutdirectionEnum==LayoutDirection.ConnectionCenter;
                }
            }

            return isAllowed;
        }

        public static bool AllowRealIntersectionAsYLayout(SDRule rule)
        {
            return rule.IsPointBased() && rule.ConnTypeSettings.ConnectionType.IsVirtualIntersectionType();
        }
    }
}
