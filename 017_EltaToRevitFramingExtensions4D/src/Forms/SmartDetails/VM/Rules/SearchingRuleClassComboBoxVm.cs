using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Choice of the class of model elements a hanger rule searches.
    /// </summary>
    public class SearchingRuleClassComboBoxVm
    {
        /// <summary>
        /// Hangers search around runs of any direction, so both the top/bottom and the left/right
        /// sides are offered, single or together.
        /// </summary>
        public static bool IsConnectionDirectionAllowed(ConnectionDirection direction)
        {
            return direction.IsTopBottomFull() || direction.IsLeftRightFull();
        }
    }
}
