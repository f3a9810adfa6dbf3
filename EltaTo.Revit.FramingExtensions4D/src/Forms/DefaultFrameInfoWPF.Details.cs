using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.VerticalHolesVm;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The window of a details configuration: the details on plates, the holes in plates,
        /// the details on studs and the additional details, each a category of tabs with the
        /// detail types of the document; the categories are named for the kind of host.
        /// </summary>
        public DefaultFrameInfoWPF(FrameDetailsConfiguration detailsConfiguration, Document doc, BeamTypesCahce globalDetails,
            MainWindow window, FrameHostType ft, ConfigurationType ct, Action<ConfigurationType, StructuralMaterialType> refreshControls,
            StructuralMaterialType mt)
        {
            DetailsConfiguration = detailsConfiguration;
            var filter = GetEmptyTypesFilter();
            var detailsCaption = FramingLocalizationUtils.GetString("globalCaptionDetails", "Details");
            var holesCaption = FramingLocalizationUtils.GetString("tabVerticalHoles", "Holes");

            DetailsOnPlateManager = new VerticalHolesVmManager(detailsConfiguration.DetailsOnPlates, filter, ct, doc, globalDetails, true, detailsCaption);
            HolesOnPlateManager = new VerticalHolesVmManager(detailsConfiguration.HolesOnPlates, filter, ct, doc, globalDetails, false, holesCaption);
            DetailsOnStudManager = new VerticalHolesVmManager(detailsConfiguration.DetailsOnStud, filter, ct, doc, globalDetails, true, detailsCaption);
            AdditionalDetailsManager = new AdditionalDetailsVmManager(detailsConfiguration.AdditionalDetails, doc, globalDetails, ct, detailsCaption);

            AddTreeTabs(detailsCaption, "DetailsOnHorElements", DetailsOnPlateManager.ViewModels, DetailsOnPlateManager.UpdateFromRuleParameters);
            AddTreeTabs(holesCaption, "VerHoleElements", HolesOnPlateManager.ViewModels, HolesOnPlateManager.UpdateFromRuleParameters);
            AddTreeTabs(detailsCaption, "DetailsOnStud", DetailsOnStudManager.ViewModels, DetailsOnStudManager.UpdateFromRuleParameters);
            AddTreeTabs(detailsCaption, "AdditionalDetails", AdditionalDetailsManager.ViewModels, AdditionalDetailsManager.UpdateFromRuleParameters);

            TreeInfo = new TreeNodesInfoVM(ft, mt);
            TreeInfo.SetTo(TreeTabs);
        }

        /// <summary>
        /// The tabs of the details on plates, of the holes in plates and of the details on studs
        /// of the details configuration the window edits.
        /// </summary>
        public VerticalHolesVmManager DetailsOnPlateManager { get; private set; }

        public VerticalHolesVmManager HolesOnPlateManager { get; private set; }

        public VerticalHolesVmManager DetailsOnStudManager { get; private set; }

        /// <summary>
        /// The tabs of the additional details of the details configuration the window edits.
        /// </summary>
        public AdditionalDetailsVmManager AdditionalDetailsManager { get; private set; }

        private void AddTreeTabs(string caption, string tag, System.Collections.Generic.IEnumerable<IRuleParameterExtendedProvider> tabs,
            Action<Document> updateFromRuleParameters)
        {
            TreeTabs.Add(new NameIRuleParameterProviderExtended(caption,
                new ObservableCollectionEx<IRuleParameterExtendedProvider>(tabs.ToList()), tag));
            _modelUpdaters.Add(updateFromRuleParameters);
        }
    }
}
