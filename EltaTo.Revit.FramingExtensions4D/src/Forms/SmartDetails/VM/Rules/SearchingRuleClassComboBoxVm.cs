using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Resources;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Enums;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Choice of the class of model elements a hanger rule searches.
    /// </summary>
    public class SearchingRuleClassComboBoxVm
    {
        private readonly ConnTypeSettings _settings;

        public SearchingRuleClassComboBoxVm(ConnTypeSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// A rule saved without a class searches the structural elements, the first class offered.
        /// </summary>
        public void MigrateWhenInvalid()
        {
            if (_settings.SearchingRuleClass == SearchProjectModelClass.Undefined)
            {
                _settings.SearchingRuleClass = SearchProjectModelClass.StructuralElements;
            }
        }

        /// <summary>
        /// Gives the directions the captions they have for hangers, where the resources hold one.
        /// </summary>
        public static void ModifyTranslations(ref List<EnumerationMember> members)
        {
            foreach (var member in members)
            {
                member.Description = SmartDetailsLocalizationUtils.GetString(member.Value.ToString(), member.Description);
            }
        }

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
