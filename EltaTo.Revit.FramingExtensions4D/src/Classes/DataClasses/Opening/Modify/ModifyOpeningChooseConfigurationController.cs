/*
 * Opens the settings window for one frame opening, seeded with a new instance configuration built
 * from the opening's current settings, and applies the configuration the user ends up with.
 * ShowModifyOpeningForm creates that instance, and InitFrom registers a
 * FrameInfoOpeningConfigManagerModifyOpening for it. ModifyOpeningApplyManager then shows the
 * window with AcceptChanges chained before the caller's callback. AcceptChanges reads the selected
 * configuration, persists the window's opening configs and applies the configuration to the
 * opening through FrameOpeningSettingsApplier. BindCurrentConfig applies a configuration and then
 * rebuilds the window's manager.
 */
using Autodesk.Revit.DB.Structure;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Convert;
using System;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.UI;
using EltaTo.DataAnalytics.GoogleAnalytics;
using EltaTo.Revit.FramingExtensions4D.Forms;
using System.Windows;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify
{
    public class ModifyOpeningChooseConfigurationController : IBindCondigurationToFramingWindow
    {
        #region Fields

        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly BeamTypesCahce _beamTypesCahce;
        private int _mode;
        private MainWindow _form;

        /// <summary>
        /// Instance built from the opening itself. Its GUID is new on each ShowModifyOpeningForm
        /// call, and ApplyConfigToOpening uses it to tell the instance apart from stored
        /// configurations.
        /// </summary>
        private FrameInfoOpeningConfig _currenInstanceConfig;

        #endregion

        #region Constructors

        public ModifyOpeningChooseConfigurationController(FrameOpening fOpening, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            _beamTypesCahce = beamCache;
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
        }

        #endregion

        #region Methods

        public MainWindow ShowModifyOpeningForm(Autodesk.Revit.DB.Element selectedElement, Action onOkAction)
        {
            _form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);

            _form.HideTreeViewAndSetFirstSelected();
            _form.HideMaterialClass();
            _form.HideConfigurationButtons();
            var title = "";

            _form.Width = 1420;
            _form.Height = 980;
            _mode = 2;

            _currenInstanceConfig = new FrameInfoOpeningConfig();
            _currenInstanceConfig.GUID = Guid.NewGuid().ToString();
            // For an opening whose InitialConfigurationName is "Standard", the instance is listed
            // as "Instance of - "Standard"".
            _currenInstanceConfig.ConfigurationName = string.Format("Instance of - \"{0}\"",_fOpening.InitialConfigurationName);
            _currenInstanceConfig.IsValid = true;

            var def = ExportSettingsFromOpening.Export(_fOpening);
            // The export yields a base-type settings object whose values are copied onto the
            // instance by reflection. The opening and bearing types below come from the opening's
            // existing settings, and only when those are a FrameInfoOpeningConfig.
            ReflectionUtils.CopyBaseClassValuesToDerivedClass(def, _currenInstanceConfig);

            var op = _fOpening.OpeningSettings as FrameInfoOpeningConfig;

            if (op != null)
            {
                _currenInstanceConfig.OpeningType = op.OpeningType;
                _currenInstanceConfig.FrameHostBearingType = op.FrameHostBearingType;

            }


            // In the steel tool, the instance's material type is forced to steel.
            if (GLOBAL_STATE.IsSteelTool())
            {
                _currenInstanceConfig.MeterialType = StructuralMaterialType.Steel;
            }

            // Runs after the instance is complete, because InitFrom reads its OpeningType and
            // name.
            InitFrom(_frame, _doc, _beamTypesCahce);
            _form.SetTitle(title, _doc, _frame, _fOpening);

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(_form, "ModifyOpeningnWindowSettings.xml");

            // Activates the window tab that matches the picked framing element.
            var act = new ActivateSelectedFramingElementTabService(_form, _frame, selectedElement);
            act.ActivateFramingElementTab();

            Ga4TrackerHelper.AttachGATrakcingToWindow(_form, false);

            // AcceptChanges + onOkAction combines both delegates into one that invokes them in
            // that order, so the configuration is applied to the opening before the caller's
            // callback runs.
            var mf = new ModifyOpeningApplyManager(_form, new UIDocument(_doc), OpeningOpeningJoinType.Invalid, _currenInstanceConfig.OpeningType, AcceptChanges + onOkAction);
            mf.Show();


            return _form;

        }

        private void AcceptChanges()
        {
            // The manager built in InitFrom holds the selected config. It is read before
            // PersistOpeningFromModifyOpeningConfigs and applied after it.
            var winControl = _form.OpeningConfigOrJoinedOpeningConfigController as FrameInfoOpeningConfigManagerModifyOpening;
            var config = winControl.GetCurentConfig();
            _form.WPF.PersistOpeningFromModifyOpeningConfigs(_doc);
            ApplyConfigToOpening(config);
        }

        public void InitFrom(TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            _form.MarkConf = MarkConfig.GetConfig(frame.GetConfigurationType());
            _form.InitDocumentAndBeams(doc,beamCache);
            var bc = new BindOpeningConfigToViewHellper(_form, frame.CommonWallFrameInfo.Filter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            // Frame data is read for the host looked up from the frame's wall info and for the
            // instance's opening type.
            var fcd = frame.GetFrameConfigurationData(frame.CommonWallFrameInfo.GetFrameHost(doc), _currenInstanceConfig.OpeningType);

            _form.OpeningConfigOrJoinedOpeningConfigController=new FrameInfoOpeningConfigManagerModifyOpening(_currenInstanceConfig,_fOpening, frame,bc, fcd, _form, doc, _currenInstanceConfig.ConfigurationName, GLOBAL_STATE.GetCurrentStructuralMaterialType(), beamCache);
            _form.WPF.CC = _form.OpeningConfigOrJoinedOpeningConfigController;



        }

        /// <summary>
        /// Applies the incoming config to the opening first, then rebuilds the window's manager
        /// around the instance; mt and ct are not used.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase config, StructuralMaterialType mt, ConfigurationType ct)
        {
            ApplyConfigToOpening(config);
            InitFrom(_frame,_doc,_beamTypesCahce);
            
        }

        private void ApplyConfigToOpening(IXmlConfigurationBase config)
        {
            var sConfig = config as FrameInfoOpeningConfig;

            // A config other than the instance becomes the opening's InitialConfigurationName, so
            // the next instance is named after it. Keeping the instance leaves that name
            // unchanged.
            if (_currenInstanceConfig.GUID != config.GUID)
            {
                _fOpening.InitialConfigurationName = config.ConfigurationName;
            }

            FrameOpeningSettingsApplier.ApplyDefault(_fOpening, sConfig, _doc, _frame);

        }

        #endregion
    }
}
