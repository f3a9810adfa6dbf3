using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The settings tab of a nogging block: its members and their types, as a custom join. The
    /// tab of a nogging row is numbered like the row; the tab of an element that is no row (an
    /// additional horizontal element, given by the tab that edits it) is not.
    /// </summary>
    public class NoggingBlockVm : CustomJoinVmBase
    {
        private readonly NoggingInfoVM _noggingRowVm;

        public NoggingBlockVm(NoggingInfoVM noggingRowVm, NoggingInfo noggingInfo, NoggingBlock block, bool extendEndsEnabled,
            StudType studType, ConfigurationType ct, bool isCutElement, TypesFilter typesFilter, Document doc,
            TypeOfNogging typeOfNogging, IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate,
            IRuleParameterExtendedProvider elementBelongsToThisFrameInfo = null)
            : base(block.Block, extendEndsEnabled, studType, false, typesFilter, doc, true, eventAggregator,
                elementBelongsPredicate)
        {
            _noggingRowVm = noggingRowVm;
            GroupName = "NoggingBlock";
            TAG = "Nogging";
        }

        /// <summary>
        /// What is put after the tab's caption: the Roman number of its nogging row after the
        /// first, nothing else.
        /// </summary>
        public string GetIndexString()
        {
            return _noggingRowVm == null ? string.Empty : NoggingInfoVM.GetRomanNumberFromIndexSkipFirst(_noggingRowVm.Index);
        }
    }
}
