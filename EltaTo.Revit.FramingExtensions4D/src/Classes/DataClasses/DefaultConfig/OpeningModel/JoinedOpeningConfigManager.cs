/*
 * Manages joined-opening configurations in the shared configuration window. It uses a repository
 * obtained from JoinedOpeningConfigRepository.GetRepository and relies on the base class for
 * listing, selection and the file buttons. The constructor hides the configuration-type selector,
 * allows renaming of predefined configurations, and hands the repository to Initalize, which binds
 * the list and selects the starting entry.
 */
using EltaTo.Wpf.Extensions;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms;
using System.Windows;
using Autodesk.Revit.DB;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Autodesk.Revit.UI;
using EltaTo.CommonControls.Resources;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public class JoinedOpeningConfigManager : XMConfigurationManagerBaseW<JoinedOpeningConfig>, ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        /// <summary>
        /// Kept so RefreshControls can change its material type; after Initalize the base class
        /// holds the same instance as Repository.
        /// </summary>
        private readonly JoinedOpeningConfigRepository<JoinedOpeningConfig> _repo;

        public JoinedOpeningConfigManager(FrameConfigurationData confData, MainWindow form, Document doc, string activateConfiguration,
            StructuralMaterialType mt, BeamTypesCahce beamCache, IBindCondigurationToFramingWindow bindConfigImplementation) :
            base(form, doc, bindConfigImplementation)
        {
            // Set before Initalize, because Initalize ends in RefreshControls, which reads this
            // flag to decide whether Rename stays enabled for predefined configs.
            AllowRenameOfPredefinedConfigs = true;
            form.cbConfigType.Visibility = Visibility.Collapsed;
            form.labelConfigType.Visibility = Visibility.Collapsed;

            _repo = JoinedOpeningConfigRepository<JoinedOpeningConfig>.
                GetRepository(confData, mt, beamCache);


            Initalize(confData, activateConfiguration, _repo);
        }

        /// <summary>
        /// Switches the repository's material type and reloads, so the list is re-read and the
        /// selection is restored by DefaultConfigName. Any exception is swallowed.
        /// </summary>
        public void RefreshControls(StructuralMaterialType mt)
        {
            try
            {
                _repo.CurrentMaterialType = mt;
                Reload();
            }
            catch { }
        }
    }
}
