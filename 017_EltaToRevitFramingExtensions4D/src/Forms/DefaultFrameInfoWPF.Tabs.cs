using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The categories of the window's list, each with the tabs it shows; the list binds to it.
        /// </summary>
        public ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs { get; } =
            new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

        /// <summary>
        /// The names, images and previews of the categories for the edited kind of host.
        /// </summary>
        public TreeNodesInfoVM TreeInfo { get; set; }

        /// <summary>
        /// The frame the window edits; null where a saved configuration is edited.
        /// </summary>
        public TotalFrame Frame { get; set; }

        /// <summary>
        /// The details configuration the window edits; null for the other configurations.
        /// </summary>
        public FrameDetailsConfiguration DetailsConfiguration { get; set; }

        /// <summary>
        /// The tab of the configuration's common settings (configuration type, material, ...).
        /// </summary>
        public CommonFramingSettingsVM CommonSettingsVm { get; set; }

        /// <summary>
        /// The tabs of the T joins, with their add and remove of joins.
        /// </summary>
        public TJoinsVmManager TJoinsManager { get; set; }

        /// <summary>
        /// The additional horizontal element the window edits, and its tab.
        /// </summary>
        public AdditionalElementCreateData AdditionlElementInfo { get; set; }

        public HorAdditionalElementVM HorAdditionalElementInfoVm { get; set; }

        /// <summary>
        /// The additional vertical element the window edits, and its tab.
        /// </summary>
        public AdditionalVerticalInfo AdditionlVertElementInfo { get; set; }

        public VerAdditionalElementVM VerAdditionalElementInfoVm { get; set; }
    }
}
