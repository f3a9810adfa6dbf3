/*
 * Hosts the window for editing framing, opening, details and assembly-view configurations, and
 * acts as the binding source for its own caption, image and visibility properties. The constructor
 * only loads XAML, binds the Help command and hooks window closing. One of the Init methods must
 * then supply the Revit document and beam caches and build the controller that drives the
 * configuration combo box and its save, rename and delete buttons. Assembly-view setups create a
 * ConfigManagerWithCommands and make WPF.TreeTabs the DataContext. The framing setup also listens
 * for custom join database changes and re-persists every listed configuration the change affects.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using EltaTo.CommonControls.UI.View;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using HelixToolkit.Wpf;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using ComboBox = System.Windows.Controls.ComboBox;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using StackPanel = System.Windows.Controls.StackPanel;

namespace EltaTo.Revit.FramingExtensions4D.Forms {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
    {
        /// <summary>
        /// Backing flag for SetDimensioningConfigsForAllFromFirst.
        /// </summary>
        private bool _setDimensioningConfigsForAllFromFirst;
        /// <summary>
        /// Created only by the assembly-view Init overloads and null otherwise, so the code that
        /// uses it checks for null first.
        /// </summary>
        private ConfigManagerWithCommands _configManager;

        private ObservableCollection<Visual3D> _Configuration3D = new ObservableCollection<Visual3D>();
        private ModelVisual3D _model3D = new ModelVisual3D();
        /// <summary>
        /// Resource key of the bitmap used as the fallback picture when no image has been stored.
        /// </summary>
        private string _defaultImageName = "OpeningFrame";
        /// <summary>
        /// Starts with the mark settings for wood; callers can replace it through MarkConf.
        /// </summary>
        private MarkConfig _markConf = MarkConfig.GetConfig(ConfigurationType.Wood);
        private AssemblyViewConfigVisibility _assemblyViewVisibilityConf = new AssemblyViewConfigVisibility();
        /// <summary>
        /// Frame host type given to the constructor and later passed to DefaultFrameInfoWPF when
        /// WPF is built.
        /// </summary>
        private FrameHostType _ft;
        /// <summary>
        /// Set by Init to either a details controller or a plain multi-configuration controller,
        /// depending on initDetails.
        /// </summary>
        public IMultiConfigController _ConfigController;
        private FrameConfigurationInfo _currentConfiguration;
        /// <summary>
        /// When not null, its non-bearing join type decides whether the width captions speak of
        /// openings or of joins.
        /// </summary>
        private OpeningConfigurationRanges currentRanges;
        private ImageSource _imageFromForm;
        private ImageSource _imageTypePreview;
        private bool imageTypePreviewVisible;
        private AssemblyViewSheetConfigItemVM _assembySheetConfigItemVM;
        private DefaultFrameInfoWPF _WPF;
        private FrameHostTypesMegaConfig _frameHostTypesConfig;

        private bool _hostLinkSettingsVisible;
        private bool _hostLinkButtonVisible;
        /// <summary>
        /// Beam type cache set by InitDocumentAndBeams and passed to the joined opening controller.
        /// </summary>
        private BeamTypesCahce _globalBeams;
        /// <summary>
        /// Details cache, kept unchanged by InitWindowWindowJoin because that method passes this
        /// field back into InitDocumentAndBeams.
        /// </summary>
        private BeamTypesCahce _globalDetails;

        public ITemporaryOpeningConfigOrOpeningToOpeningJoinManager OpeningConfigOrJoinedOpeningConfigController;
        /// <summary>
        /// Passed by ref into each controller constructor, so the controller can assign the refresh
        /// callback that this window then holds.
        /// </summary>
        private Action<ConfigurationType, StructuralMaterialType> _RefreshControls;
        /// <summary>
        /// Column sizes read from the named XML file when the window object is created.
        /// </summary>
        private ColumnSizePeristance _ColumnSizes = ColumnSizePeristance.Get("WorkshopColumnSizes.xml");
        public string HelpURl = "http://www.vendor.example/tools4revit/";
        /// <summary>
        /// Read by Init after the controller is built; when true, Init stops before localizing
        /// labels.
        /// </summary>
        public bool FromWasClosedByMissingTypesReport;
        private CollectionView _MARKS;
        public bool DialogOrModlessResult;

        public Action<FrameConfigurationInfo> ConfigurationChanged;

        public Action<IXmlConfigurationBase, FrameConfigurationData> OpenningConfigurationChanged;


        private bool cellValueChanging;
        private Action _afterPick;
        public FrameConfigurationData OpeningConfData;

        private string _CurrentConfigName = "";
        public CustomConnectionBase StudBlock;

        private string currentRangesName = "";

        /// <summary>
        /// The frame host type is stored before anything reads it, so a later Init can build
        /// DefaultFrameInfoWPF for it.
        /// </summary>
        public MainWindow(FrameHostType ft)
        {
            try
            {
                Wpf.Preload.Preloader.Load();

                InitializeComponent();

                _ft = ft;

                var unused2 = new BoxVisual3D(){};//necessary for xaml references

                Wpf.Preload.Preloader.Load();
                // Like the box visual above, this instance is only created and discarded.
                var unused = new SimpleFilteringView() { };

                // Routes ApplicationCommands.Help to HelpExecuted, which CanHelpExecute enables or
                // disables.
                var cb = new CommandBinding(ApplicationCommands.Help);
                cb.CanExecute += CanHelpExecute;
                cb.Executed += HelpExecuted;

                this.CommandBindings.Add(cb);
                // MakeWeakSpecial receives a delegate that unsubscribes the wrapped handler, so
                // the handler can remove itself from Closing.
                Closing += EventHandlerUtils.MakeWeakSpecial<CancelEventHandler>(OnWindowClosing, h=>Closing-=h );
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Returns the roof caption when the global state reports roofs. Otherwise it returns the
        /// non-structural frame host caption through the string GetString extension.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetNonBearingWallsCaptionPartial()
        {
            if (GLOBAL_STATE.IsRoof())
            {
                return Ac.Mui.Localization.GetString("globalCaptionRoofs");
            }
            return "globalCaptionNonStructuralFrameHosts".GetString("");
        }

        public string NonBearingWallsCaptionPartial
        {
            get { return GetNonBearingWallsCaptionPartial(); }
        }
        /// <summary>
        /// Combines the host caption with the width caption, for example "&lt;hosts caption&gt;.
        /// &lt;width caption&gt;:".
        /// </summary>
        public string NonBearingWallsCaption
        {
            get
            {
                var width = GetWidthCaption();
                return NonBearingWallsCaptionPartial + ". " + width + ":";
            }
        }

        /// <summary>
        /// Defaults to the width-of-openings caption. It switches to width-of-join only when
        /// currentRanges exists and its non-bearing opening-to-opening join type is valid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string GetWidthCaption()
        {
            string width = Ac.Mui.Localization.GetString("globalCaptionWidthOfOpenings");
            if (this.currentRanges != null && this.currentRanges.NonBearingWalls.OpeningToOpeningJoinType.IsValidOpeningJoinType())
            {
                width = Ac.Mui.Localization.GetString("globalCaptionWidthOfJoin");
            }

            return width;
        }

        /// <summary>
        /// Uses the same pattern as NonBearingWallsCaption, but starts with the structural frame
        /// hosts caption.
        /// </summary>
        public string BearingWallsCaption
        {
            get
            {
                var width = GetWidthCaption();
                return  "globalCaptionStructuralFrameHosts".GetString("") + ". "+width+":";
            }
        }

        public bool SetDimensioningConfigsForAllFromFirst
        {
            get { return _setDimensioningConfigsForAllFromFirst; }
            // Setting true copies the dimensioning template GUID of the first view that is both
            // created or free and dimensionable to every other view meeting both tests, then
            // refreshes the preview. For example, with views A (dimensionable, g1), B (not
            // dimensionable) and C (dimensionable, g3), C gets g1 and B keeps its own GUID. When
            // no view qualifies, First throws, the catch leaves all views as they were, and the
            // change is still reported. Setting false changes nothing but the notification.
            set
            {
                try
                {
                    if (value)
                    {
                        var firstDimensionableView = ConfigManager.ASSEMBLY_VIEWS.First(x => x.IsCreateViewOrCreateFreeView() && x.IsViewDimensionable());
                        if (firstDimensionableView != null)
                        {

                            foreach (var assembyConfigItem in ConfigManager.ASSEMBLY_VIEWS)
                            {
                                if (assembyConfigItem.IsCreateViewOrCreateFreeView() && assembyConfigItem.IsViewDimensionable())
                                {
                                    assembyConfigItem.DimensioningTemplate.DimensioningGUID.GUID = firstDimensionableView.DimensioningTemplate.DimensioningGUID.GUID;
                                }
                            }

                            PreviewAssemblyConfig();
                        }
                    }
                }
                catch
                {

                }

                OnPropertyChanged(nameof(SetDimensioningConfigsForAllFromFirst));
            }
        }

        public Document ProjectDocument { get; set; }

        public ConfigManagerWithCommands ConfigManager
        {
            get { return _configManager; }
            set { this._configManager = value; }
        }

        /// <summary>
        /// Builds the window title from title, the host family name, the main layer function and
        /// the frame and opening configuration names, then prefixes the component display name. For
        /// example, "Wall" becomes "&lt;component&gt;. Wall. Basic Wall. Layer: Structure. Framing
        /// Configuration: &lt;type&gt;: &lt;name&gt;". The doc argument is not read.
        /// </summary>
        public void SetTitle(string title, Document doc=null,TotalFrame frame=null, FrameOpening opening = null)
        {
            // Without a frame, only the component prefix is added to the given title.
            if (frame != null)
            {
                try
                {
                    var frameHost = frame.CommonWallFrameInfo.GetFrameHost();
                    if (frameHost != null)
                    {
                        var hostType = HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
                        if (hostType != null)
                        {
                            var familyName = ParameterUtilsAc.GetParameterValueString(hostType, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                            if (!string.IsNullOrWhiteSpace(familyName))
                            {
                                title = title + ". " + familyName;
                            }
                        }
                    }

                    if (frame.LayerInfo != null && frame.LayerInfo.MainLayer != null &&
                        frame.LayerInfo.MainLayer.Layer != null)
                    {
                        // The separator is added only when there is already text, so an empty
                        // title does not start with ". ".
                        if (!string.IsNullOrWhiteSpace(title))
                        {
                            title += ". ";
                        }
                        title = title + "Layer: " + frame.LayerInfo.MainLayer.Layer.Function;

                    }

                    // This part starts with ". ", so it is appended straight after whatever title
                    // has been built so far.
                    var frameStr =
                        $". Framing Configuration: {frame.GetConfigurationType().GetDescription()}";

                    frameStr += ": " + frame.CommonWallFrameInfo.InitialConfigurationName;

                    // The opening part is added only when an opening is given and it has an
                    // initial configuration name. Its label comes from the opening's module type
                    // in ProjectDocument.
                    if (opening != null)
                    {
                        if (!string.IsNullOrWhiteSpace(opening.InitialConfigurationName))
                        {
                            frameStr += ". " + OpeningsFmModuleWriter.GetSingleOpeningFmModuleType(opening, this.ProjectDocument)+" Configuration: " + opening.InitialConfigurationName;

                        }

                    }

                    // If any step above throws, the catch keeps the pieces already appended to
                    // title and skips the rest.
                    title += frameStr;

                }
                catch
                {
                }
            }


            Title = Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + ". " + title;
        }

        public FrameConfigurationInfo CurrentConfiguration
        {
            get { return _currentConfiguration; }
            set
            {
                // Also raises change notices for the non-bearing caption properties, so their
                // bindings read them again.
                _currentConfiguration = value;
                OnPropertyChanged(nameof(CurrentConfiguration));
                OnPropertyChanged(nameof(NonBearingWallsCaption));
                OnPropertyChanged(nameof(NonBearingWallsCaptionPartial));

            }
        }

        public ObservableCollection<Visual3D> Configuration3D
        {
            get { return _Configuration3D; }
            set
            {
                _Configuration3D = value;
                OnPropertyChanged(nameof(Configuration3D));
            }
        }

        public ModelVisual3D Model3D
        {
            get { return _model3D; }
            set
            {
                _model3D = value;
                OnPropertyChanged(nameof(Model3D));
            }
        }

        public ImageSource ImageFromForm
        {
            // Builds the image lazily from the default resource: the bitmap is saved as PNG into a
            // memory stream and converted with ImageSourceConverter. It is assigned through the
            // setter so bindings are notified. If the resource is missing, the result stays null
            // and the load is tried again on the next read.
            get
            {
                if (this._imageFromForm == null)
                {
                    System.Drawing.Image img = (System.Drawing.Image)FramingExtensions4D.Properties.Resources.ResourceManager.GetObject(this._defaultImageName);
                    if (img != null)
                    {
                        var memory = new MemoryStream();
                        img.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                        this.ImageFromForm = new ImageSourceConverter().ConvertFrom(memory) as ImageSource;
                    }



                }
                return _imageFromForm;
            }
            set
            {
                _imageFromForm = value;
                OnPropertyChanged(nameof(ImageFromForm));
            }
        }

        public bool ImageTypePreviewVisible
        {
            get
            {
                return imageTypePreviewVisible;
            }
            set
            {
                imageTypePreviewVisible = value;
                OnPropertyChanged(nameof(ImageTypePreviewVisible));
            }
        }

        public ImageSource ImageTypePreview
        {
            get
            {

                if (this._imageTypePreview == null)
                {
                    System.Drawing.Image img = (System.Drawing.Image)FramingExtensions4D.Properties.Resources.ResourceManager.GetObject(this._defaultImageName);
                    if (img != null)
                    {
                        var memory = new MemoryStream();
                        img.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                        this.ImageFromForm = new ImageSourceConverter().ConvertFrom(memory) as ImageSource;
                    }



                }
                return _imageTypePreview;

            }
            set
            {
                _imageTypePreview = value;
                OnPropertyChanged(nameof(ImageTypePreview));
            }
        }

        public MarkConfig MarkConf
        {
            get { return _markConf; }
            set { this._markConf = value; }
        }



        public AssemblyViewSheetConfigItemVM AssembySheetConfigItemVM
        {
            get { return _assembySheetConfigItemVM; }
            set { this._assembySheetConfigItemVM = value; }

        }
        /// <summary>
        /// The handler is copied to a local first, so a subscriber that leaves between the null
        /// check and the call cannot make the call fail.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public DefaultFrameInfoWPF WPF
        {
            get { return _WPF; }
            // Raises UpdateDetailsWithFrameUpdate rather than WPF, because that property reads its
            // value through _WPF.DetailsConfiguration.
            set
            {

                _WPF = value;
                OnPropertyChanged(nameof(UpdateDetailsWithFrameUpdate));
            }
        }

        public bool HostLinkSettingsVisible
        {
            get { return _hostLinkSettingsVisible; }
            set
            {
                _hostLinkSettingsVisible = value;
                OnPropertyChanged(nameof(HostLinkSettingsVisible));
            }
        }

        public bool HostLinkButtonVisible
        {
            get { return _hostLinkButtonVisible; }
            set
            {
                _hostLinkButtonVisible = value;
                OnPropertyChanged(nameof(HostLinkButtonVisible));
            }
        }

        public bool UpdateDetailsWithFrameUpdate
        {
            // Returns false when WPF or its details configuration is missing.
            get
            {
                return (_WPF?.DetailsConfiguration != null) && _WPF.DetailsConfiguration.UpdateDetailsWithFrameUpdate;
            }
            // Writes the value into the details configuration, then tells the controller, but only
            // when it is a DetailsMultiConfigController.
            set
            {
                _WPF.DetailsConfiguration.UpdateDetailsWithFrameUpdate = value;
                (this.ConfigController as DetailsMultiConfigController)?.UpdateDetailsWithFrameUpdateChanged(value);
            }
        }


        public AssemblyViewConfigVisibility AssemblyViewVisibilityConf
        {
            get { return _assemblyViewVisibilityConf; }
            set
            {
                _assemblyViewVisibilityConf = value;

            }
        }
        public ColumnSizePeristance ColumnSizes
        {
            get { return _ColumnSizes; }
            set { this._ColumnSizes = value; }
        }

        /// <summary>
        /// Creates the assembly-view manager for a named configuration, then runs the shared setup.
        /// </summary>
        public void Init(AssemblyViewConfigVisibility assemblyViewVisibilityConf, Document doc,
            string currentConfigurationName)
        {
            _configManager = new ConfigManagerWithCommands(this, doc, currentConfigurationName);
            this.Init(assemblyViewVisibilityConf, doc);
        }

        /// <summary>
        /// Creates the manager around one configuration instance and hides the save-as, delete,
        /// rename and configuration-menu controls along with btSaveA.
        /// </summary>
        public void Init(AssemblyViewConfigVisibility assemblyViewVisibilityConf, Document doc,
            AssemblyViewInstanceConfig currentConfiguration)
        {
            _configManager = new ConfigManagerWithCommands(this, doc, currentConfiguration);
            this.Init(assemblyViewVisibilityConf, doc);
            SetButtonsVisibility(Visibility.Collapsed);
        }

        private void SetButtonsVisibility(Visibility visibility)
        {
            this.btSaveA.Visibility = visibility;
            this.SaveAsMenuItem.Visibility = visibility;
            this.DeleteMenuItem.Visibility = visibility;
            this.RenameMenuItem.Visibility = visibility;
            this.ConfigButtonsMenu.Visibility = visibility;
        }

        void Init(AssemblyViewConfigVisibility assemblyViewVisibilityConf, Document doc)
        {
            if (_configManager != null)
            {
                _configManager.ShowDimensionigWindow = assemblyViewVisibilityConf.ShowDimensionigWindow;

                if (assemblyViewVisibilityConf.MultiConfigurationVisible)
                {
                    this.assViewConfigBorder.Visibility = Visibility.Visible;
                    _configManager.IsSmartAssemblies = true;
                }

                _configManager.IsSmartAssemblies = assemblyViewVisibilityConf.ToolName == "SmartAssemblies";
                PreviewAssemblyConfig();
            }

            AssemblyViewVisibilityConf = assemblyViewVisibilityConf;
            this.ProjectDocument = doc;
            // WPF is rebuilt here and its TreeTabs becomes the DataContext, so XAML bindings
            // resolve against the tabs rather than this window. The first list entry is then
            // selected.
            WPF = new DefaultFrameInfoWPF(false, doc, _ft);
            this.DataContext = WPF.TreeTabs;
            this.listBox.SelectedIndex = 0;

            if (this._configManager != null)
            {
                if (assemblyViewVisibilityConf.MultiConfigurationVisible)
                {
                    this.assViewConfigBorder.Visibility = Visibility.Visible;
                }


                // The preview runs again now that WPF and the DataContext exist.
                PreviewAssemblyConfig();


            }
        }


        /// <summary>
        /// Window Matrix joined with opening
        /// </summary>
        public void InitWindowWindowJoin(FrameConfigurationData confData,Document doc, BeamTypesCahce beamCache, string activateConfguration,StructuralMaterialType mt, IBindCondigurationToFramingWindow bindConfigImplementation)
        {
            // Replaces the document and beam cache but passes the current details cache back in,
            // so that cache is kept.
            this.InitDocumentAndBeams(doc, beamCache, this._globalDetails);

            this.OpeningConfigOrJoinedOpeningConfigController = new JoinedOpeningConfigManager(confData, this, doc, activateConfguration,mt, _globalBeams, bindConfigImplementation);
            this.WPF.CC = OpeningConfigOrJoinedOpeningConfigController;
        }

        public void InitDocumentAndBeams(Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            this.ProjectDocument = doc;
            _globalBeams = beamCache;
            _globalDetails = globalDetails;
        }

        /// <summary>
        /// Runs the non-details Init with a 170-pixel tree column. It then shows the host link
        /// button, binds the host link panel to the host types configuration, and subscribes to
        /// join database changes.
        /// </summary>
        public void InitFramingConfigurationWindow(Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails,FrameHostTypesMegaConfig frameHostTypesConfig)
        {
          
            Init(doc, beamCache, globalDetails, false,null, null, 170);
            this.HostLinkButtonVisible = true;

            _frameHostTypesConfig = frameHostTypesConfig;
            this.HostLinkSettings.DataContext = frameHostTypesConfig;

            EventAggregator.GetEvent<JoinDatabaseConfigurationChanged>().Subscribe(UpdateCustomFramingJoins);

        }

        /// <summary>
        /// Ignores null changes and changes that arrive while the window is hidden. Otherwise it
        /// checks each configuration in the combo box.
        /// </summary>
        private void UpdateCustomFramingJoins(CustomConnectionBaseBase customJoinConfig)
        {
            if (customJoinConfig == null || !this.IsVisible)
            {
                return;
            }

            foreach (var x in this.cbConfigs.Items)
            {
                if (x is FrameConfigurationInfo conf)
                {
                    var blocks = ElementBlockUtils.GetAllBlocks(conf);
                    bool hasChanges = false;

                    foreach (var block in blocks)
                    {
                        // The non-short-circuit |= makes every block run UpdateFromDatabase, even
                        // after one has already reported a change.
                        hasChanges |= block.UpdateFromDatabase(customJoinConfig);
                    }

                    // A configuration is written back only when at least one of its blocks
                    // changed.
                    if (hasChanges)
                    {
                        conf.Persist("");
                    }
                }
                else if (x is FrameInfoOpeningConfig openConfig)
                {
                    var blocks = ElementBlockUtils.GetAllBlocks(openConfig);
                    bool hasChanges = false;

                    foreach (var block in blocks)
                    {
                        hasChanges |= block.UpdateFromDatabase(customJoinConfig);
                    }

                    if (hasChanges)
                    {
                        // Opening configurations are persisted together with OpeningConfData.
                        openConfig.Persist(this.OpeningConfData, "", false);

                        // After saving, the cached join repository for the changed join's
                        // configuration folder is reloaded.
                        var cachedrepo = CachedCustomJoinVmRepository.GetCachedRepository(
                            CustomJoinVmRepository.GetConfigurationFolderName(customJoinConfig.Identity));
                        cachedrepo.ReLoad();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the document and caches and sets the width of the first grid column. It then
        /// builds the details controller or the plain one, both bound to cbConfigs and the four
        /// config buttons.
        /// </summary>
        public void Init(Document doc, BeamTypesCahce beamCache,BeamTypesCahce globalDetails, bool initDetails = false, FrameDetailsConfigurationRepository detailsRepository = null, Func<string> getLastUsedConfigurationName = null, int ListViewTreeWidth = 230)
        {
            this.InitDocumentAndBeams(doc,beamCache, globalDetails);
            grid.ColumnDefinitions[0].Width = new GridLength(ListViewTreeWidth);
            if (initDetails)
            {
                _ConfigController = new DetailsMultiConfigController(this, detailsRepository,
                    getLastUsedConfigurationName, doc, cbConfigs, btSave, btSaveAs, btRename, btDelete, beamCache,globalDetails,
                    ref _RefreshControls);

            }
            else
            {
                _ConfigController = new MultiConfigController(doc, cbConfigs, btSave, btSaveAs, btRename, btDelete, beamCache, globalDetails,
                    ref _RefreshControls);
                // Only the plain controller is handed to the common opening tab, and only when WPF
                // and that tab exist.
                _WPF?._commonOpeningConfigTab?.Create(this._ConfigController as MultiConfigController);
            }

            // Returning here skips label localization and the material refresh below.
            if (this.FromWasClosedByMissingTypesReport)
            {
                return;
            }

            buttonOk.Content = Ac.Mui.Localization.GetString("globalCaptionSave");
            buttonCancel.Content = Ac.Mui.Localization.GetString("globalCaptionClose");


            labelMaterialType.Content = Ac.Mui.Localization.GetString("globalCaptionMaterial") + ": ";
            this.labelConfigType.Content = Ac.Mui.Localization.GetString("labelConfigurationType");
            this.labelConfiguration1.Content = Ac.Mui.Localization.GetString("globalCaptionConfigurationName");
            // Calling the selection handler with null arguments refreshes the controls for the
            // current material.
            CbMaterialType_OnSelectionChanged(null, null);
        }

        /// <summary>
        /// Returns null when the controller is not a details controller, because the failed cast's
        /// call throws into the catch. It also returns null when the lookup itself throws.
        /// </summary>
        public FrameDetailsConfiguration GetCurrentlySelectedConfiguration()
        {

            var conf = _ConfigController as DetailsMultiConfigController;
            try
            {
                return conf.GetCurrentlySelectedConfiguration();
            }
            catch
            {

            }
            return null;

        }

        /// <summary>
        /// Returns the selected combo item only when it is an opening configuration; any other item
        /// gives null.
        /// </summary>
        public FrameInfoOpeningConfig GetCurrentOpeningConfiguration()
        {

            try
            {
                return (this.cbConfigs.SelectedItem as FrameInfoOpeningConfig);
            }
            catch
            {

            }
            return null;

        }
    }
}
