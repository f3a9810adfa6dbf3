/*
 * Builds and holds, as public fields, the shared services for dimensioning framing elements in the
 * active Revit document: messaging, schema providers, configuration and entity repositories, the
 * measurer, the dimensioner and the tree-view factory. ItemsProviderFactory resolves the
 * configuration folder and puts app settings in its Settings subfolder. The ItemsProvider
 * constructor then runs InitializeItems once, and each component there is wired to ones created
 * earlier, so the order of assignments is a dependency order. Components capture the active UI
 * document at construction time. Loading the user proficiency level also writes it into a global
 * setting.
 */
using System.IO;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Prism.Events;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Application;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using EltaTo.Revit.FramingDimensioning.Common.Messaging;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Service;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Repository.Data.Xml.Implemantations;
using EltaTo.Repository.Data.Xml.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;
using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.Common.Model.DTOs;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.WorkshopDrawings.TextNote;
using EltaTo.CommonControls.UI;
using EltaTo.CommonControls.UI.UserProficiencySettings.Model;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

public static class ItemsProviderFactory
{
    /// <summary>
    /// A null, empty or nonexistent location falls back to the application data tool folder; for
    /// example, a missing folder yields that tool folder, with app settings read from its Settings
    /// subfolder and configurations from the folder itself.
    /// </summary>
    public static ItemsProvider Create(UIApplication uiApp, string configurationLocation = null)
    {
        if(string.IsNullOrEmpty(configurationLocation) || !Directory.Exists(configurationLocation))
        {
            configurationLocation = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
        }

        return new ItemsProvider(
            uiApp,
            Path.Combine(configurationLocation, "Settings"),
            configurationLocation);
    }
}

/// <summary>
/// Works as a hand-wired container: fields are public, assigned in InitializeItems, and read
/// directly by consumers such as DimensionConfigurationMainViewModelProvider.
/// </summary>
public class ItemsProvider
{
    UIApplication _uiApp;
    private readonly string _appSettingsLocation;
    private readonly string _configurationLocation;

    public IMessenger Messenger;
    public IEventAggregator EventAggregator;
    public ElementPicker ElementPicker;
    public IProvider<string> SettingsLocationProvider;
    public IProvider<string> ConfigurationsLocationProvider;
    public ConfigurationFileRepository<AppSettings> AppSettingsRepository;
    public DimensionSchemaProvider SchemaProvider;
    public TextNoteSchemaProvider TextNoteSchemaProvider;
    public TagsSchemaProvider TagSchemaProvider;
    public ActiveViewProvider ViewProvider;
    public QuickProvider<Document> DocumentProvider;
    public LastConfigurationInfoProvider LastConfigProvider;
    public SmartDimensionsAvailableParametersProvider ParametersProvider;
    public MeasureGroupRepository MeasureGroupRepository;
    public ConfigurationFileRepository<MeasureConfiguration> MeasureConfigRepository;
    public AvailableParameterFiltersRepository AvailableParameterFiltersRepository;
    public DimensionGroupEntityRepository DimensionGroupRepository;
    public TextNotesGroupEntityRepository TextNoteGroupEntityRepository;
    public TagEntityRepository TagEntityRepository;
    public DimensionTypesRepository DimensionTypeRepository;
    public TagTypesRepository TagTypeRepository;
    public TextNoteTypesRepository TextNoteTypesRepository;
    public TextNoteParameterRepository TextNoteParameterRepository;
    public ElementMeasureBuilderByConfigurationFactory ElementMeasureBuilderByConfigFactory;
    public FileRepository AvailableConfigurationRepository;
    public ElementMeasurerGeneric ElementMeasurerGeneric;
    public IMeasurer Measurer;
    public IDimensioner Dimensioner;
    public TreeViewTabProviderFactory TreeViewTabProviderFactory;
    public MeasureConfigCollectionProviderById MeasureConfigCollectionProvider;
    public ConfigurationFileRepository<ElementMeasureRule> ElementMeasureConfigRepository;
    public IProvider<ElementMeasureRule> ElementMeasureConfigProvider;
    public XmlFileRepository<UserProficiencySettingsModel> UserProficiencyRepository;
    /// <summary>
    /// appSettingsLocation feeds only the AppSettings repository, while configurationLocation is
    /// the base for configuration paths; InitializeItems dereferences ActiveUIDocument, so a null
    /// active document makes construction throw.
    /// </summary>
    public ItemsProvider(UIApplication uiApp, string appSettingsLocation, string configurationLocation)
    {
        _uiApp = uiApp;
        _appSettingsLocation = appSettingsLocation;
        _configurationLocation = configurationLocation;

        InitializeItems();
    }

    /// <summary>
    /// Replacing the application here rebuilds nothing; existing components keep the document, view
    /// and picker captured during construction.
    /// </summary>
    public UIApplication UiApp
    {
        get => _uiApp;
        set => _uiApp = value;
    }

    private void InitializeItems()
    {
        FramingAssemblyDimensionConfigurationsShower.SetMeasureRuleTranslationProvider();


        Messenger = new DefaultMessenger();
        EventAggregator = new EventAggregator();
        ElementPicker = new ElementPicker(_uiApp.ActiveUIDocument);


        var configPath = _configurationLocation;

        // The configurations path is built from the base location together with the active
        // document's display unit system.
        ConfigurationsLocationProvider = new ConfigurationPathProvider(configPath, _uiApp.ActiveUIDocument.Document.DisplayUnitSystem);


        var configurationPath = ConfigurationsLocationProvider.Provide();


        // LastConfigProvider reads through this repository, so it has to exist before that
        // provider is created.
        AppSettingsRepository = new ConfigurationFileRepository<AppSettings>(_appSettingsLocation);
        AvailableConfigurationRepository = new(configurationPath, ".xml");
        // Dimension, text note and tag data each get a schema factory with its own name.
        SchemaProvider = new DimensionSchemaProvider(new SchemaFactory("DimensionRepository"));
        TextNoteSchemaProvider = new TextNoteSchemaProvider(new SchemaFactory("TextNoteRepository"));
        TagSchemaProvider = new TagsSchemaProvider(new SchemaFactory("TagRepository"));
        // These wrap the active UI document as it is now; later repositories take the providers
        // rather than the raw document.
        ViewProvider = new ActiveViewProvider(_uiApp.ActiveUIDocument);
        DocumentProvider = new QuickProvider<Document>(_uiApp.ActiveUIDocument.Document);
        LastConfigProvider = new LastConfigurationInfoProvider(AppSettingsRepository);
        // Must precede MeasureGroupRepository and AvailableParameterFiltersRepository, which both
        // take it.
        ParametersProvider = SmartDimensionsAvailableParametersProvider.Create(_uiApp.ActiveUIDocument.Document);
        MeasureGroupRepository = new MeasureGroupRepository(ParametersProvider);
        // Measure configurations are tied to both the resolved configurations path and the current
        // document.
        MeasureConfigRepository = new SmartDimensionConfigurationRepository(ConfigurationsLocationProvider.Provide(), DocumentProvider.Provide());

        // Unlike the repository above, this one receives the path provider itself, not a resolved
        // path string.
        ElementMeasureConfigRepository = new (ConfigurationsLocationProvider);

        // Rule lookups go through this repository by the default rule's name, falling back to a
        // new default rule when none is stored.
        ElementMeasureConfigProvider = new ElementMeasureRuleByConfigProvider(ElementMeasureConfigRepository);

        // Besides filling UserProficiencyRepository, this writes the loaded level into
        // GLOBAL_SETTINGS.
        InitializeUserProficiencySettings();

        AvailableParameterFiltersRepository = new AvailableParameterFiltersRepository(ParametersProvider, DocumentProvider.Provide());
        // The dimension, text note and tag repositories share the active view provider, and each
        // receives a selector returning an entity's ID.
        DimensionGroupRepository = new DimensionGroupEntityRepository(
            ViewProvider,
            SchemaProvider,
            dg => dg.ID
        );
        TextNoteGroupEntityRepository = new TextNotesGroupEntityRepository(
            ViewProvider,
            TextNoteSchemaProvider,
            dg => dg.ID
        );
        TagEntityRepository = new TagEntityRepository(
            ViewProvider,
            TagSchemaProvider,
            dg => dg.ID
        );
        // Type repositories take the document provider, except TextNoteTypesRepository, which
        // takes the document resolved at this point.
        DimensionTypeRepository = new DimensionTypesRepository(DocumentProvider);
        TagTypeRepository = new TagTypesRepository(DocumentProvider);
        TextNoteTypesRepository = new(DocumentProvider.Provide());
        // Depends on AvailableParameterFiltersRepository, so it must follow it.
        TextNoteParameterRepository = new(AvailableParameterFiltersRepository);

        ElementMeasureBuilderByConfigFactory = new();

        // The measurer is given the view active at this moment, not ViewProvider itself.
        Measurer = new Measurer(ViewProvider.Provide());
        var document = DocumentProvider.Provide();
        try
        {
            var documentCreate = document.Create;
        }
        catch
        {
        }

        

        Dimensioner = new Dimensioner();
        // Combines the measurer and dimensioner with the view and document providers; Measurer and
        // Dimensioner must both be set before this line.
        ElementMeasurerGeneric = new ElementMeasurerGeneric(
            Measurer, Dimensioner,
            ViewProvider,
            DocumentProvider);

        // The tree-view factory gets the document directly and the same EventAggregator the other
        // view models use.
        TreeViewTabProviderFactory = new TreeViewTabProviderFactory(
            _uiApp.ActiveUIDocument.Document,
            DimensionTypeRepository,
            TagTypeRepository,
            AvailableParameterFiltersRepository,
            MeasureGroupRepository,
            EventAggregator,
            TextNoteTypesRepository,
            TextNoteParameterRepository);
        // Configuration collections are resolved through LastConfigProvider, which reads the app
        // settings repository.
        MeasureConfigCollectionProvider = new MeasureConfigCollectionProviderById(LastConfigProvider);




    }

    private void InitializeUserProficiencySettings()
    {
        // The folder comes from an app domain configuration value with an empty default; an unset
        // or empty value falls back to the application data tool folder.
        var folderPath = AppDomainUtils.ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles", "");
        if (string.IsNullOrEmpty(folderPath))
        {
            folderPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
        }

        var modelPath = Path.Combine(folderPath, "UserProficiencySettingsModel.xml");

        IXmlReader<UserProficiencySettingsModel> reader = new XmlFullReader<UserProficiencySettingsModel>(modelPath);

        // The repository reads the whole XML file at modelPath through this reader.
        UserProficiencyRepository = XmlFileRepository<UserProficiencySettingsModel>.Create(modelPath).SetReader(reader);

        var loadedModel = UserProficiencyRepository.Load();
        // When Load returns null, a Professional-level model is created and saved, so the file
        // exists for later loads.
        if (loadedModel == null)
        {
            loadedModel = new UserProficiencySettingsModel(UserProficiencyLevel.Professional);
            UserProficiencyRepository.Save(loadedModel);
        }
        // The level is copied into a static global setting; later changes to the repository are
        // not reflected there.
        GLOBAL_SETTINGS.UserProficiencySmartDimensions = loadedModel.SelectedLevel;

    }
}
