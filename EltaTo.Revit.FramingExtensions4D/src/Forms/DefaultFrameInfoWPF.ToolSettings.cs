using System.IO;
using System.Linq;
using System.Windows.Media;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The window that shows the type previews; null where none was given.
        /// </summary>
        private MainWindow _window;

        private Document _doc;

        /// <summary>
        /// The tab of the user's tool settings (those a command starts with), and the tab of the
        /// tool settings of the frame or configuration the window edits; both hidden until shown
        /// by hand, and null where the window holds no tool settings.
        /// </summary>
        public ToolSettingsVM typeToolSettingsVM { get; private set; }

        public ToolSettingsVM instanceToolSettingsVM { get; private set; }

        /// <summary>
        /// The window of the assembly views: one category holding the user's assembly views
        /// configuration, whose tabs the window makes itself; with withToolSettings also the tab of
        /// the user's tool settings.
        /// </summary>
        public DefaultFrameInfoWPF(bool withToolSettings, Document doc, FrameHostType ft)
        {
            _doc = doc;
            TreeTabs.Add(new NameIRuleParameterProviderExtended(FramingLocalizationUtils.GetString("globalCaptionAssemblyViews", "Assembly Views"),
                new ObservableCollectionEx<IRuleParameterExtendedProvider> { AssemblyViewConfig.GetConfig(doc) }, "AssemblyViews"));
            if (withToolSettings)
            {
                typeToolSettingsVM = new ToolSettingsVM(ToolSettings.GetConfig(doc), doc, true, "ToolSettings");
                TreeTabs.Add(new NameIRuleParameterProviderExtended(FramingLocalizationUtils.GetString("globalCaptionToolSettings", "Tool Settings"),
                    new ObservableCollectionEx<IRuleParameterExtendedProvider> { typeToolSettingsVM }, "ToolSettings"));
            }

            TreeInfo = new TreeNodesInfoVM(ft, GLOBAL_STATE.GetCurrentStructuralMaterialType());
            TreeInfo.SetTo(TreeTabs);
        }

        /// <summary>
        /// The category of the tool settings: the user's and those of the frame (or else of the
        /// configuration) the window edits, the latter read back with the other tabs.
        /// </summary>
        private void AddToolSettings(DefaultFrameInfo dfi, Document doc)
        {
            _doc = doc;
            var instanceToolSettings = Frame?.CommonWallFrameInfo?.ToolsSettings;
            if (instanceToolSettings == null)
            {
                dfi.DefaultWallFrame ??= new DefaultWallFrameInfo();
                instanceToolSettings = dfi.DefaultWallFrame.ToolsSettings ??= new ToolSettings();
            }

            typeToolSettingsVM = new ToolSettingsVM(ToolSettings.GetConfig(doc), doc, true, "ToolSettings");
            instanceToolSettingsVM = new ToolSettingsVM(instanceToolSettings, doc, false, "ToolSettings");
            TreeTabs.Add(new NameIRuleParameterProviderExtended(FramingLocalizationUtils.GetString("globalCaptionToolSettings", "Tool Settings"),
                new ObservableCollectionEx<IRuleParameterExtendedProvider> { typeToolSettingsVM, instanceToolSettingsVM }, "ToolSettings"));
            _modelUpdaters.Add(instanceToolSettingsVM.UpdateFromRuleParameters);
        }

        /// <summary>
        /// Shows in the window the preview picture of the member type chosen in the rows; a type
        /// that is not in the project, or no window, shows nothing new.
        /// </summary>
        public void SetTypePreviewImage(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            var typeRule = ruleParameters.FindParameterStartingWith(string.Empty)
                .FirstOrDefault(x => x.Name != null && x.Name.EndsWith("ruleBeamType"));
            var symbol = typeRule == null || _doc == null ? null : CollectorUtils.GetElement(_doc, typeRule.GetValueString()) as FamilySymbol;
            var image = symbol?.GetPreviewImage(new System.Drawing.Size(128, 128));
            if (image == null || _window == null)
            {
                return;
            }

            Stream stream = new MemoryStream();
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            _window.ImageTypePreview = new ImageSourceConverter().ConvertFrom(stream) as ImageSource;
        }
    }
}
