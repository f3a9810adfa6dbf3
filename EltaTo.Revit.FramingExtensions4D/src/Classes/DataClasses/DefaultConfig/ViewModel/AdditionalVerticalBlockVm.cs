using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The tab of a vertical block's settings: the members the block is made of, edited as a
    /// custom join. Settings without a block get an empty one; the block the editor ends with is
    /// read back into the settings on request.
    /// </summary>
    public class AdditionalVerticalBlockVm : CustomJoinVmBase
    {
        private readonly AdditionalVerticalBlockSettings _settings;

        public AdditionalVerticalBlockVm(AdditionalVerticalBlockSettings settings, TypesFilter typesFilter, Document doc,
            IEventAggregator eventAggregator, string displayName)
            : base(settings.Block ??= new CustomConnectionBase(), false, StudType.VerAdditionalElementStud, false,
                typesFilter, doc, true, eventAggregator, null)
        {
            _settings = settings;
            GroupName = "AdditionalVerticalBlock";
            TAG = "AdditionalVertical";
            DisplayName = displayName;
        }

        public AdditionalVerticalBlockSettings Settings => _settings;

        /// <summary>
        /// Puts the block the join editor holds into the settings.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            UpdateCustomJoinParameters();
            _settings.Block = CustomConnection;
        }
    }
}
