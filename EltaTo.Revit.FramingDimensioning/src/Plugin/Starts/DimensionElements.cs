/*
 * Runs the dimensioning command on elements supplied by a provider, stopping early with a message
 * in a 3D view, when the configuration location is missing, or when nothing is selected. The user
 * then picks a measure configuration in a modal dialog. That configuration is stored as the last
 * used one and drives a single Revit transaction. Inside it, elements are measured and the
 * resulting dimensions, text notes and tags are persisted. The dimension group ID returned when
 * saving the dimensions is what ties the saved text notes and tags to that group.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.DialogService;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Application;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Common.UI;
using EltaTo.Common.UI.ViewInitialization;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.Common;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    internal class DimensionElements : ICommandStart
    {
        /// <summary>
        /// The bool argument is the linked-models switch; at the end it is the configuration's
        /// MeasureElementsFromLinkedModels flag that decides which element set is measured.
        /// </summary>
        private readonly IValueProvider<bool, IEnumerable<ElementOrLinkedElement>> _elementsProvider;
        /// <summary>
        /// Forwarded only to the dimension and text note persisters; the tag persister is called
        /// without it.
        /// </summary>
        private readonly bool _saveDimensionWithElements;
        /// <summary>
        /// May stay null and is passed to ItemsProviderFactory.Create as is.
        /// </summary>
        private readonly string _configurationPath;

        internal DimensionElements(IValueProvider<bool, IEnumerable<ElementOrLinkedElement>> elementsProvider, bool saveDimensionWithElements, string configurationPath = null)
        {
            _elementsProvider = elementsProvider;
            _saveDimensionWithElements = saveDimensionWithElements;
            _configurationPath = configurationPath;
        }

        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);
            // Dimensioning is refused in 3D views before any configuration or selection checks
            // run.
            if (itemsProvider.ViewProvider.Provide().ViewType == ViewType.ThreeD)
            {
                itemsProvider.Messenger.ShowError(Localization.GetString("messageCannotDimensionIn3dViews"),
                    Localization.GetString("captionFailed"));
                return Result.Failed;
            }

            if (itemsProvider.ConfigurationsLocationProvider.Provide() == null)
            {
                itemsProvider.Messenger.ShowError(Localization.GetString("messageConfigPathIsInvalidOrDoesntExist"),
                    Localization.GetString("captionPath"));
                return Result.Failed;
            }

            // Fails only when both the linked and the unlinked queries are empty, because which of
            // the two is used is known only after a configuration is chosen.
            if (!_elementsProvider.Provide(false).Any() && !_elementsProvider.Provide(true).Any())
            {
                new MessageDialogService().ShowOkDialogWithImage(Localization.GetString("smartDimensions", "smartDimensions"),
                    Localization.GetString("noElementsSelected", "noElementsSelected"),
                    MessageDialogResult.OK);
                return Result.Failed;
            }

            var repo = itemsProvider.MeasureConfigRepository;
            // The explicit cast requires the available-configuration repository to implement
            // IGetRepositoryWithMaybe<string>; otherwise it throws InvalidCastException.
            var configurationSelectionViewModel = new ConfigurationSelectionMainViewModel((IGetRepositoryWithMaybe<string>)itemsProvider.AvailableConfigurationRepository, new MainTreeViewModelProvider(itemsProvider, null, null, true, true), itemsProvider.LastConfigProvider);
            configurationSelectionViewModel.SetSmartDimensionsTexts();
            var window = new ConfigurationSelectionMainView(configurationSelectionViewModel, new ViewPositionInitializer());
            // Window size and position are kept in a file named "DimensionElements.xml".
            window.BindWindowSettingsToFile($"{nameof(DimensionElements)}.xml", false, true);
            // A dialog closed without confirming returns false and ends the command as Cancelled
            // before anything is written.
            if (!window.ShowDialog().Value)
                return Result.Cancelled;
            var selectedConfigID = configurationSelectionViewModel.SelectedConfiguration;
            var configuration = ((IGetRepositoryWithId<MeasureConfiguration>)repo).Get(selectedConfigID);
            IEnumerable<ElementOrLinkedElement> elementsToMeasure = Enumerable.Empty<ElementOrLinkedElement>();
            // When the selected ID resolves to no configuration, elementsToMeasure stays empty and
            // no second selection check is made here.
            if (configuration?.Value != null)
            {
                elementsToMeasure = _elementsProvider.Provide(configuration.Value.Settings.TotalMeasureDetails.MeasureElementsFromLinkedModels);
                // The selection is checked again with the configuration's linked-models setting,
                // since the earlier check may have passed on the other element set only.
                if (!elementsToMeasure.Any())
                {
                    new MessageDialogService().ShowOkDialogWithImage("Smart Dimensions", "No elements selected. Please select elements in the view to apply the command.",
                        MessageDialogResult.OK);
                    return Result.Failed;
                }
            }

            // Records the chosen configuration's ID and name as the last used configuration, under
            // the fixed name "AppSettings".
            configuration.Do(config =>
            {
                itemsProvider.AppSettingsRepository.Save(new AppSettings
                {
                    Name = nameof(AppSettings),
                    LastUsedConfiguration = config.ID,
                    LastUsedConfigurationName = config.Name
                });
            });
            // This reads configuration.Value directly, not through Do, and is skipped when the
            // selection does not resolve to a configuration.
            configuration?.Value?.MigrateCreateTextNotesTagsFromOldToNew();
            
            IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureBuilder =
                itemsProvider.ElementMeasureBuilderByConfigFactory;
            var measutementManagerFactory =
                new MeasurementManagerFactoryByConfig(itemsProvider.ViewProvider);
            // Measuring and every save happen in this one transaction; if an exception occurs
            // before Commit, disposing the transaction rolls the changes back.
            using (var tr = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("dimensionElementsInView")))
            {
                tr.Start();
                // These start as empty lists and are replaced by what MeasureElements returns.
                IList<Dimension> dimensions = new List<Dimension>();
                IList<TextNote> textNotes = new List<TextNote>();
                configuration.Do(config=>
                {
                    var persister = new DimensionPersister(config, itemsProvider.DimensionGroupRepository);
                    // The final argument comes from the configuration's
                    // MoveOutIntersectedDimensionText setting; the builder is created from
                    // configuration.Value and the manager from config.Settings.
                    dimensions = itemsProvider.ElementMeasurerGeneric.MeasureElements(elementsToMeasure,
                        elementMeasureBuilder.Create(configuration.Value),
                        measutementManagerFactory.Create(config.Settings),
                        itemsProvider.ParametersProvider,
                        out textNotes,
                        out var tags,
                        true,true,true,null,
                        config.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText);
                    // The returned group ID links the text notes and tags saved below to this
                    // dimension group.
                    var dimensionGroupID =  persister.SaveDimensions(dimensions, elementsToMeasure.Select(e => e.GetElementAndDocument()), _saveDimensionWithElements);
                    var textNotePersister = new TextNotesPersister(config, itemsProvider.TextNoteGroupEntityRepository);
                    textNotePersister.Save(textNotes,elementsToMeasure.Select(e => e.GetElementAndDocument()), _saveDimensionWithElements, dimensionGroupID);
                    // A tag persister is created only when measuring produced at least one tag.
                    if (tags.Any())
                    {
                        var tagPersister = new TagsPersister(config, itemsProvider.TagEntityRepository);
                        tagPersister.Save(tags, dimensionGroupID);
                    }
                });

                tr.Commit();
            }

            return Result.Succeeded;
        }
    }
}
