/*
 * Drives the configuration list of the settings window while one join of a joined opening is being
 * edited. The constructor hides the configuration-type controls and gets a repository for the
 * frame data, material type and beam cache. It then initializes the base manager with the name of
 * the configuration to activate. When configurations are read, the edited instance is put at the
 * head of the list unless one with the same GUID is already there. Saving and default persistence
 * have empty bodies, and RefreshControls sets the repository's material type before reloading.
 */
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify
{
    public class JoinedOpeningConfigManagerModifyJoinedOpening : XMConfigurationManagerBaseW<JoinedOpeningConfig>,
        ITemporaryOpeningConfigOrOpeningToOpeningJoinManager

    {
        private readonly JoinedOpeningConfigRepository<JoinedOpeningConfig> _repo;
        /// <summary>
        /// Instance config handed in by ModifyJoinedOpeningChooseConfigurationController; by then
        /// its GUID carries an "Instance" suffix, so it differs from the stored configuration it
        /// was made from.
        /// </summary>
        private JoinedOpeningConfig _currenInstanceConfig;


        public JoinedOpeningConfigManagerModifyJoinedOpening(JoinedOpeningConfig currenInstanceConfig,
                                                             FrameConfigurationData confData, MainWindow form, Document doc, string activateConfiguration,
                                                             StructuralMaterialType mt, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce beamCache, IBindCondigurationToFramingWindow bindConfigImplementation)
            : base(form, doc, bindConfigImplementation)
        {
            AllowRenameOfPredefinedConfigs = true;
            _currenInstanceConfig = currenInstanceConfig;
            form.cbConfigType.Visibility = Visibility.Collapsed;
            form.labelConfigType.Visibility = Visibility.Collapsed;
            //init configurationRepository
            _repo = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(confData, mt, beamCache);
            Initalize(confData, activateConfiguration, _repo);

        }

        public void RefreshControls(StructuralMaterialType mt)
        {
            try
            {
                // The material type is set before Reload so the reload runs against the new
                // material.
                _repo.CurrentMaterialType = mt;
                Reload();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Empty body, as is btSave_Click below, so neither step does anything in this window; the
        /// chosen config reaches the caller through
        /// ModifyJoinedOpeningChooseConfigurationController.AcceptChanges.
        /// </summary>
        protected override void PersistDefault()
        {

        }

        public override void btSave_Click(object sender, RoutedEventArgs e)
        {

        }

        public override void AfterReadFromDirectory(List<JoinedOpeningConfig> configs)
        {
            // Example: the list holds "A" and "B" and the instance GUID is "BInstance", so no GUID
            // matches and the instance goes in at index 0. A null instance or a null list leaves
            // the list as read.
            if (_currenInstanceConfig != null && configs != null && !configs.Any(x => x.GUID == _currenInstanceConfig.GUID))
            {
                configs.Insert(0, _currenInstanceConfig);
            }
        }
    }
}
