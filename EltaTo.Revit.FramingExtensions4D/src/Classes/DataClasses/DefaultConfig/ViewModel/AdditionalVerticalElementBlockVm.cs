using System.ComponentModel;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The block of members of an additional vertical element (studs or support studs) as a
    /// custom join; the block the editor ends with is kept in the element's settings.
    /// </summary>
    public class AdditionalVerticalElementBlockVm : CustomJoinVmBase
    {
        private readonly AdditionalVerticalInfo _info;

        public AdditionalVerticalElementBlockVm(AdditionalVerticalInfo info, AdditionalElementType additionalElementType,
            StudType studType, bool AllowMove, bool AllowAllTypesMove, TypesFilter typesFilter, Document doc,
            WeakFunc<string, bool> elementBelongsPredicate, bool isInstanceConfiguration, IEventAggregator eventAggregator)
            : base(info.Settings.Block, false, studType, isInstanceConfiguration, typesFilter, doc, true, eventAggregator,
                elementBelongsPredicate)
        {
            _info = info;
            GroupName = "AdditionalVerticalBlock";
            TAG = "AdditionalVertical";
        }

        /// <summary>
        /// A change of the block's join editor puts the block it holds into the element's
        /// settings.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp && rp.Name == GROUP_CONST.CUSTOM_JOIN_RULE_PARAMETER)
            {
                UpdateCustomJoinParameters();
                _info.Settings.Block = CustomConnection;
            }
        }
    }
}
