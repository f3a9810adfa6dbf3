using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The configuration the window edits; null where a frame or an element is edited.
        /// </summary>
        private FrameConfigurationInfo _configuration;

        /// <summary>
        /// The tab that picks the framing configuration whose opening configurations this one
        /// uses; its rows are made once the window's list of configurations is known.
        /// </summary>
        internal CommonOpeningConfigurationVM _commonOpeningConfigTab;

        /// <summary>
        /// The window of a framing configuration: its common settings, the framing of the walls
        /// (the stud block and the plates), the choice of the configuration the openings come
        /// from, and the bracing; members' ends extended where the configuration's formulas are
        /// on.
        /// </summary>
        public DefaultFrameInfoWPF(FrameConfigurationInfo config, Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails,
            MainWindow window, FrameHostType ft, ConfigurationType ct, Action<ConfigurationType, StructuralMaterialType> refreshControls)
        {
            _configuration = config;
            _window = window;
            var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            var extendEnds = config.DefaultWallFrame?.ToolsSettings?.EnableFormulasForWoodElements ?? false;
            AddFrameSettings(config, config.DefaultWallFrame?.Filter ?? GetEmptyTypesFilter(), extendEnds, false, doc, beamCache, ct, mt);

            var controller = window?.ConfigController as MultiConfigController;
            _commonOpeningConfigTab = new CommonOpeningConfigurationVM(controller, config);
            if (controller != null)
            {
                _commonOpeningConfigTab.Create();
            }

            TreeTabs.Add(new NameIRuleParameterProviderExtended(FramingLocalizationUtils.GetString("globalCaptionOpeningFraming", "Opening Framing"),
                new ObservableCollectionEx<IRuleParameterExtendedProvider> { _commonOpeningConfigTab }, "OpeningFraming"));
            TreeInfo = new TreeNodesInfoVM(ft, mt);
            TreeInfo.SetTo(TreeTabs);
        }

        /// <summary>
        /// The window of a frame's own settings, as the configuration window shows them, with
        /// the member types the frame's types filter lets through; the rows are read back into
        /// the frame's settings.
        /// </summary>
        public DefaultFrameInfoWPF(TotalFrame frame, Document doc, int mode, BeamTypesCahce beamCache, BeamTypesCahce globalDetails,
            MainWindow window, FrameHostType ft)
        {
            Frame = frame;
            _window = window;
            var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            AddFrameSettings(frame.DefaultFrameInfo, frame.CommonWallFrameInfo.Filter,
                frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, true, doc, beamCache, frame.GetConfigurationType(), mt);
            TreeInfo = new TreeNodesInfoVM(ft, mt);
            TreeInfo.SetTo(TreeTabs);
        }

        /// <summary>
        /// Reads the rows back into the configuration the window edits and saves it under the
        /// name (its own when none is given), predefined or not; a GUID of "X" keeps the
        /// configuration's own.
        /// </summary>
        public void PersistConfig(Document doc, string name, bool isPredefined, string guid)
        {
            if (_configuration == null)
            {
                return;
            }

            UpdateModel(doc);
            Save(_configuration, name, isPredefined, guid);
        }

        /// <summary>
        /// Saves a copy of the chosen configuration under the name, as PersistConfig does for the
        /// one the window edits.
        /// </summary>
        public void PersistConfig(Document doc, FrameConfigurationInfo selectedConfiguration, string name, bool isPredefined, string guid)
        {
            UpdateModel(doc);
            Save(selectedConfiguration.CloneXML(), name, isPredefined, guid);
        }

        private static void Save(FrameConfigurationInfo configuration, string name, bool isPredefined, string guid)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                configuration.ConfigurationName = name;
            }

            if (guid != "X")
            {
                configuration.GUID = guid;
            }

            configuration.IsPedefinedConfig = isPredefined;
            configuration.Persist();
        }

        /// <summary>
        /// The categories of the settings a configuration and a frame share: common settings,
        /// wall framing (stud block and plates, each plate with its sloped twin), noggings,
        /// bracing and the tool settings.
        /// </summary>
        private void AddFrameSettings(DefaultFrameInfo dfi, TypesFilter filter, bool extendEnds, bool isInstanceConfiguration,
            Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            CommonSettingsVm = new CommonFramingSettingsVM(dfi.DefaultCommonFramingSettings, filter, ct);
            CommonSettingsVm.CreateRuleParameters(doc, "", beamCache, ct);
            AddTreeTab(FramingLocalizationUtils.GetString("globalCaptionCommonSettings", "Common Settings"), CommonSettingsVm,
                CommonSettingsVm.UpdateFromRuleParameters, "CommonSettings");

            var wallTabs = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            if (dfi.DefaultVerticalStudsInfo?.Block != null)
            {
                var studs = new CustomJoinVmBase(dfi.DefaultVerticalStudsInfo.Block, extendEnds, StudType.VerticalStud,
                    isInstanceConfiguration, filter, doc, true, MainWindow.EventAggregator, null)
                {
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionStuds", "Studs"),
                    TAG = "WallFraming"
                };
                studs.CreateCustomJoinRuleParameters(beamCache, ct, mt, isInstanceConfiguration);
                wallTabs.Add(studs);
                _modelUpdaters.Add(d =>
                {
                    studs.UpdateCustomJoinParameters();
                    dfi.DefaultVerticalStudsInfo.Block = studs.CustomConnection;
                });
            }

            foreach (var plateType in new[] { StudType.TopStud, StudType.BottomStud, StudType.TopCover, StudType.BottomPad })
            {
                var plates = new NonSlopedAndSlopedPlateVm(plateType, dfi, doc, filter, MainWindow.EventAggregator, null);
                plates.CreateRuleParameters(beamCache, ct, mt, extendEnds);
                wallTabs.Add(plates.NonSlopedVm);
                wallTabs.Add(plates.SlopedVm);
                _modelUpdaters.Add(d => plates.UpdateCustomJoinParameters());
            }

            TreeTabs.Add(new NameIRuleParameterProviderExtended(FramingLocalizationUtils.GetString("globalCaptionWallFraming", "Wall Framing"),
                wallTabs, "WallFraming"));
            AddNoggings(dfi, filter, extendEnds, isInstanceConfiguration, doc, beamCache, ct, mt);

            var bracing = new BracingInfoVM(dfi.BracingSettings, filter, ct, extendEnds);
            bracing.CreateRuleParameters(doc, beamCache, ct);
            var cornerBracing = new BracingInfoVM(dfi.CornerBracingSettings, filter, ct, extendEnds);
            cornerBracing.CreateRuleParameters(doc, beamCache, ct);
            var braceGroup = new BraceGroupSettingsVM(dfi.BraceGroupSettings,
                isInstanceConfiguration ? FormShowReason.ModifyInstanceConfiguration : FormShowReason.ModifyConfiguration, filter, ct, extendEnds);
            braceGroup.CreateRuleParameters(doc, "", beamCache, ct);
            TreeTabs.Add(new NameIRuleParameterProviderExtended(FramingLocalizationUtils.GetString("globalCaptionBracing", "Bracing"),
                new ObservableCollectionEx<IRuleParameterExtendedProvider> { bracing, cornerBracing, braceGroup }, "Brace"));
            _modelUpdaters.Add(bracing.UpdateFromRuleParameters);
            _modelUpdaters.Add(cornerBracing.UpdateFromRuleParameters);
            _modelUpdaters.Add(braceGroup.UpdateFromRuleParameters);
            AddToolSettings(dfi, doc);
        }
    }
}
