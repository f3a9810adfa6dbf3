/*
 * Manages opening configurations in the configuration window and supplies the binder that shows
 * the selected configuration there. FrameInfoOpeningConfigManager builds a
 * BindOpeningConfigToViewHellper from the frame configuration's wall filter and formula setting,
 * creates a repository for confData's opening type, and passes it to the base Initalize. On each
 * base refresh, the helper forwards the selected configuration to MainWindow.BindCurrentConfig,
 * together with the filter and extend-ends flag captured at construction.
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

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    /// <summary>
    /// Менеджер для конфигурации проемов, которые впоследствии превращаются в Opening Element
    /// </summary>
    public class FrameInfoOpeningConfigManager : XMConfigurationManagerBaseW<FrameInfoOpeningConfig>,ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        /// <summary>
        /// A null config is tolerated: the null-conditional chain turns the filter and the formula
        /// flag into null, and the repository receives no stud block.
        /// </summary>
        public FrameInfoOpeningConfigManager(FrameConfigurationData confData,FrameConfigurationInfo config, MainWindow form, Document doc, string activateConfiguration,
          StructuralMaterialType mt, BeamTypesCahce beamCache) :
          base(form, doc,new BindOpeningConfigToViewHellper(form,config?.DefaultWallFrame?.Filter,config?.DefaultWallFrame?.ToolsSettings?.EnableFormulasForWoodElements))
        {
            // Set before Initalize, because its closing RefreshControls reads this flag.
            AllowRenameOfPredefinedConfigs = true;
            form.cbConfigType.Visibility = Visibility.Collapsed;
            form.labelConfigType.Visibility = Visibility.Collapsed;

            _repo = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(FrameInfoOpeningConfig.GetPath(confData, true),
              config!=null?ElementBlockUtils.GetStudBlock(config):null, mt, beamCache,confData.OpeningType, true);



            Initalize(confData, activateConfiguration, _repo);
        }

        readonly FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> _repo;


        /// <summary>
        /// Updates the repository material type, after which Reload re-reads and re-selects the
        /// list; exceptions are ignored.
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



    public class BindOpeningConfigToViewHellper:IBindCondigurationToFramingWindow
    {
        /// <summary>
        /// A null extendEndsEnabled falls back to GLOBAL_STATE.IsWoodTool(), so whenever the frame
        /// configuration sets the formula flag, its value (true or false) takes priority.
        /// </summary>
        public BindOpeningConfigToViewHellper(MainWindow form, TypesFilter typesFilter, bool? extendEndsEnabled)
        {
            if (extendEndsEnabled.HasValue)
            {
                _extendEndsEnabled = extendEndsEnabled.Value;
            }
            else
            {
                _extendEndsEnabled = GLOBAL_STATE.IsWoodTool();
            }
            _form = form;
            _typesFilter = typesFilter;
        }

        private readonly MainWindow _form;
        private readonly TypesFilter _typesFilter;
        private readonly bool _extendEndsEnabled;

        /// <summary>
        /// Called by the base manager's RefreshControls with the current config, material type and
        /// configuration type; this adds the stored filter and flag.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType,ConfigurationType ct)
        {
            _form.BindCurrentConfig(configBase,materialType,this.GetTypesFilter(),this._extendEndsEnabled, ct);
        }

        TypesFilter GetTypesFilter()
        {
            return _typesFilter;
        }
    }

    
}
