/*
 * Runs the modal settings window for one join of a joined opening and returns whether the user
 * accepted. ShowModifyOpeningForm turns the given config into a temporary instance by prefixing
 * its name and suffixing its GUID. InitFrom hands it to
 * JoinedOpeningConfigManagerModifyJoinedOpening, so it heads the list and is activated, and then
 * the dialog is shown. On OK, AcceptChanges passes back, by ref, either the edited instance with
 * its original name and GUID restored, or the different configuration the user chose.
 * BindCurrentConfig rebuilds the form's view model for a given joined-opening config.
 */
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

using EltaTo.Revit.FramingExtensions4D.Forms;

using EltaTo.Common.UI;
using System.Windows;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify
{
    public class ModifyJoinedOpeningChooseConfigurationController : IBindCondigurationToFramingWindow
    {

        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly BeamTypesCahce _beamTypesCahce;
        private MainWindow _form;
        private FramingHost _host;

        private JoinedOpeningConfig _joinedOpeningConfigToModify;
        /// <summary>
        /// Name and GUID the config had before it was renamed into an instance; AcceptChanges
        /// writes them back.
        /// </summary>
        private string _originalConfigurationName;
        private string _originalConfigurationGuid;
        public ModifyJoinedOpeningChooseConfigurationController(TotalFrame frame, FramingHost host, Document doc, BeamTypesCahce beamCache)
        {
            _host = host;
            _beamTypesCahce = beamCache;
            _doc = doc;
            _frame = frame;
        }


        public bool ShowModifyOpeningForm(ref JoinedOpeningConfig joinedOpeningConfig)
        {

            // Same object as the caller's config, so the renaming below changes the caller's
            // object too.
            _joinedOpeningConfigToModify = joinedOpeningConfig;

            _form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            new FrameCongihurationMissingTypesValidator(_form, _doc);

            _form.HideTreeViewAndSetFirstSelected();
            _form.HideMaterialClass();
            _form.HideConfigurationButtons();
            var title = "";


            _form.Width = 810;
            _form.Height = 750;


            _originalConfigurationName = _joinedOpeningConfigToModify.ConfigurationName;
            _originalConfigurationGuid = _joinedOpeningConfigToModify.GUID;


            //make instance
            _joinedOpeningConfigToModify.ConfigurationName = string.Format("Instance of - \"{0}\"", _joinedOpeningConfigToModify.ConfigurationName);
            _joinedOpeningConfigToModify.IsValid = true;
            // Example: "Standard" with GUID "abc" is shown as "Instance of - "Standard"" with GUID
            // "abcInstance". The manager therefore finds no stored "abc" match and inserts the
            // instance into the list.
            _joinedOpeningConfigToModify.GUID = _joinedOpeningConfigToModify.GUID + "Instance";


            // Must follow the renaming, because the manager is created with the instance's current
            // name as the configuration to activate.
            InitFrom(_doc, _beamTypesCahce, joinedOpeningConfig.JoinType);
            _form.SetTitle(title, _doc, _frame, null);



            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(_form, "OpeningWindowSettings.xml");
            _form.ShowDialog();




            // A null DialogResult or false returns false without calling AcceptChanges.
            if (_form.DialogResult.HasValue)
            {
                if (_form.DialogResult.Value == true)
                {
                    AcceptChanges(ref joinedOpeningConfig);
                    return true;
                }
            }




            return false;

        }

        private void AcceptChanges(ref JoinedOpeningConfig joinedOpeningConfig)
        {
            _form.WPF.PersistDefaultSettingsOpening(_doc, true);
            var manager = _form.OpeningConfigOrJoinedOpeningConfigController as JoinedOpeningConfigManagerModifyJoinedOpening;
            var config = manager.GetCurentConfig();
            // A matching GUID means the user stayed on the edited instance. Since
            // joinedOpeningConfig still points to that object, only its name and GUID are
            // restored, and it comes back with the edits and its original identity.
            if (config.GUID == _joinedOpeningConfigToModify.GUID)
            {
                joinedOpeningConfig.ConfigurationName = _originalConfigurationName;
                joinedOpeningConfig.GUID = _originalConfigurationGuid;
                return;
            }
            // Otherwise the user picked another configuration: the instance object gets its name
            // and GUID back, and the ref is switched to the chosen config.
            _joinedOpeningConfigToModify.ConfigurationName = _originalConfigurationName;
            _joinedOpeningConfigToModify.GUID = _originalConfigurationGuid;


            joinedOpeningConfig = config;

        }

        public void InitFrom(Document doc, BeamTypesCahce beamCache, OpeningOpeningJoinType joinType)
        {

            // Frame data is read for the window opening type, and the edited config's join type is
            // written into it before the manager is built.
            var fcd = _frame.GetFrameConfigurationData(_host, WallOpeningType.Window);
            fcd.OpeningToOpeningJoinType = joinType;
            _form.InitDocumentAndBeams(doc, beamCache);

            // The form itself is passed as the binder, and the instance's name is the
            // configuration to activate.
            _form.OpeningConfigOrJoinedOpeningConfigController = new JoinedOpeningConfigManagerModifyJoinedOpening(_joinedOpeningConfigToModify, fcd, _form,
                                                                                                                    doc, _joinedOpeningConfigToModify.ConfigurationName, GLOBAL_STATE.GetCurrentStructuralMaterialType(), beamCache, _form);
            _form.WPF.CC = _form.OpeningConfigOrJoinedOpeningConfigController;

        }

        /// <summary>
        /// Rebuilds the form's view model around the joined config with ConfigurationType.Wood,
        /// whatever mt and ct hold. The existing multi-config controller and the joined-config
        /// manager are carried over.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType mt, ConfigurationType ct)
        {
            var config = configBase as JoinedOpeningConfig;



            //binding

            _form.WPF = new DefaultFrameInfoWPF(config.JoinType, new DefaultFrameInfo(), _frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements,
                config, _doc, GLOBAL_SETTINGS.GlobalBeamsCache, _form, GLOBAL_STATE.FRAME_HOST_TYPE, ConfigurationType.Wood,
                GLOBAL_STATE.GetCurrentStructuralMaterialType(), _frame.CommonWallFrameInfo.Filter)
            {
                FormMultiConfigController = _form._ConfigController,
                CC = _form.OpeningConfigOrJoinedOpeningConfigController
            };
        }

    }
}
