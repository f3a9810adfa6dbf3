/*
 * Runs one dimensioning pass over a set of elements using a given measure configuration. Start
 * checks the active view and the configuration location, gathers the elements, and records the
 * configuration as the last one used. MakeDimensioning then works inside a single Revit
 * transaction. It removes an earlier group made for the same configuration and element list,
 * measures the elements, and saves the dimensions, text notes and tags under one shared group id.
 * Because all three stores are keyed by that id, both deleting and saving touch all three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Application;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Filters;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Service;
using EltaTo.Revit.FramingDimensioning.Common.Messaging;
using EltaTo.Revit.FramingDimensioning.Common.Pickers.Filters;
using EltaTo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Utilities.Extensions;
using EltaTo.WorkshopDrawings.TextNote;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    internal class ApplyDimensionElements : ICommandStart
    {
        /// <summary>
        /// Supplies the elements to dimension; the bool handed to Provide is the configuration's
        /// flag for measuring elements from linked models.
        /// </summary>
        private readonly IValueProvider<bool, IEnumerable<ElementOrLinkedElement>> _elementsProvider;
        /// <summary>
        /// Passed unchanged to DimensionPersister and TextNotesPersister when they save.
        /// </summary>
        private readonly bool _saveDimensionWithElements;
        /// <summary>
        /// Handed to ItemsProviderFactory, which builds the repositories, providers and messenger
        /// this command uses.
        /// </summary>
        private readonly string _configurationPath;

        private MeasureConfiguration _measureConfiguration;

        internal ApplyDimensionElements(IValueProvider<bool, IEnumerable<ElementOrLinkedElement>> elementsProvider, bool saveDimensionWithElements, string configurationPath, MeasureConfiguration customMeasureConfiguration)
        {
            _elementsProvider = elementsProvider;
            _saveDimensionWithElements = saveDimensionWithElements;
            _configurationPath = configurationPath;
            _measureConfiguration = customMeasureConfiguration;
        }

        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);

            if (CheckIfWrongViewOrMissingDimensions(itemsProvider) == Result.Failed)
            {
                return Result.Failed;
            }

            var elementsToMeasure = GetElementsToMeasure();

            // If the provider yields nothing, or only dimensions, Start returns Failed without
            // showing a message and before anything is written.
            if (!elementsToMeasure.Any())
            {
                return Result.Failed;
            }  

            // Runs only after the view, configuration-location and element checks pass, so a run
            // that stops early leaves the previous last-used configuration in place.
            SaveCurrentConfigInAppSettings(itemsProvider);
            
            // Called before MakeDimensioning, so the measurer and the persisters read
            // _measureConfiguration after this call.
            _measureConfiguration.MigrateCreateTextNotesTagsFromOldToNew();

            MakeDimensioning(uiApp, itemsProvider, elementsToMeasure);

            return Result.Succeeded;
        }

        private void MakeDimensioning(UIApplication uiApp, ItemsProvider itemsProvider, IEnumerable<ElementOrLinkedElement> elementsToMeasure)
        {
            // Read once, before the transaction opens; DeleteOldDimensionsIfItIsUpdate searches
            // this list rather than reading the repository again.
            var dimensionGroups = itemsProvider.DimensionGroupRepository.Get();
            var elementMeasureBuilderByConfigFactory = itemsProvider.ElementMeasureBuilderByConfigFactory;
            var measurementManagerFactory = new MeasurementManagerFactoryByConfig(itemsProvider.ViewProvider);

            IList<Dimension> measures;
            IList<TextNote> textNotes;
            // Starts null and is filled by the measurer through out; the Any call further down
            // relies on the measurer setting it.
            IList<DimensionAndTag> tagsAndRelatedMeasure = null;

            using (var transaction = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("dimensionElementsInView")))
            {
                transaction.Start();

                // Deleting first, inside the same transaction, makes a rerun over the same
                // configuration and elements replace the earlier group instead of adding a second
                // one next to it.
                DeleteOldDimensionsIfItIsUpdate(itemsProvider, _measureConfiguration, elementsToMeasure, dimensionGroups);
                measures = new List<Dimension>();
                textNotes = new List<TextNote>();

                var persister = new DimensionPersister(_measureConfiguration, itemsProvider.DimensionGroupRepository);
                // Besides the dimensions it returns, the measurer fills textNotes and
                // tagsAndRelatedMeasure through out parameters. The last argument passes on the
                // configuration's setting for moving dimension text out of intersections.
                measures = itemsProvider.ElementMeasurerGeneric.MeasureElements(elementsToMeasure, elementMeasureBuilderByConfigFactory.Create(_measureConfiguration), measurementManagerFactory.Create(_measureConfiguration.Settings), itemsProvider.ParametersProvider
                                                                                    , out textNotes, out tagsAndRelatedMeasure, true, true, true, null
                                                                                    , _measureConfiguration.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText);

                // The returned id is reused for the text notes and tags below, which lets
                // DeleteOldDimensionsIfItIsUpdate remove all three records by a single group ID.
                Guid groupId = persister.SaveDimensions(measures, elementsToMeasure.Select(e => e.GetElementAndDocument()), _saveDimensionWithElements);

                new TextNotesPersister(_measureConfiguration, itemsProvider.TextNoteGroupEntityRepository)
                                                                               .Save(textNotes, elementsToMeasure.Select(e => e.GetElementAndDocument()),  _saveDimensionWithElements, groupId);

                // Text notes are saved even when the list is empty, but the tag persister is
                // created only when at least one tag was produced.
                if (tagsAndRelatedMeasure.Any())
                {
                    new TagsPersister(_measureConfiguration, itemsProvider.TagEntityRepository)
                                                                               .Save(tagsAndRelatedMeasure, groupId);
                }

                transaction.Commit();
            }
        }

        private void SaveCurrentConfigInAppSettings(ItemsProvider itemsProvider)
        {
            // Stores the configuration's ID and name under the fixed record name "AppSettings";
            // ItemsProvider's AppSettingsRepository decides where that record is kept.
            itemsProvider.AppSettingsRepository.Save(new AppSettings()
            {
                Name = "AppSettings",
                LastUsedConfiguration = _measureConfiguration.ID,
                LastUsedConfigurationName = _measureConfiguration.Name
            });
        }

        private IEnumerable<ElementOrLinkedElement> GetElementsToMeasure()
        {
            // Existing dimensions among the provided elements are dropped, so they are never
            // measured themselves. The Where is deferred, so each later enumeration (Any in Start,
            // then Select and SequenceEqual in MakeDimensioning) runs the filter again over the
            // provided sequence.
            var elementsToMeasure = _elementsProvider.Provide(_measureConfiguration.Settings.TotalMeasureDetails.MeasureElementsFromLinkedModels)
                                                      .Where(x => !(x.Instance is Dimension));
            return elementsToMeasure;
        }

        /// <summary>
        /// The 3D-view check comes first, so in a 3D view only that error is shown. The
        /// configuration-location check fails only when the provider returns null.
        /// </summary>
        private static Result CheckIfWrongViewOrMissingDimensions(ItemsProvider itemsProvider)
        {
            if (itemsProvider.ViewProvider.Provide().ViewType == ViewType.ThreeD)
            {
                itemsProvider.Messenger.ShowError(Localization.GetString("messageCannotDimensionIn3dViews"), Localization.GetString("captionFailed"));
                return Result.Failed;
                
            }

            if(itemsProvider.ConfigurationsLocationProvider.Provide()== null)
            {
                itemsProvider.Messenger.ShowError(Localization.GetString("messageConfigPathIsInvalidOrDoesntExist"), Localization.GetString("captionPath"));
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        private static void DeleteOldDimensionsIfItIsUpdate(ItemsProvider itemsProvider,
                                                            MeasureConfiguration measureConfiguration,
                                                            IEnumerable<ElementOrLinkedElement> elementsToMeasure,
                                                            List<DimensionGroup> dimensionGroups)
        {
            // A group matches only when it has the same configuration ID and lists exactly the
            // same element IDs in the same order. For example, stored IDs [10, 20] match a
            // selection of [10, 20], but not [20, 10] or [10, 20, 30]. In those cases nothing is
            // deleted and a new group is added. Only the first match is removed.
            var dimensionGroup = dimensionGroups.FirstOrDefault(x => x.ConfigID == measureConfiguration.ID
                                                                    &&
                                                                    x.ElementsInDocument.Select(y => y.ElementId)
                                                                        .SequenceEqual(elementsToMeasure.Select(y => y.Instance.Id.IntOrLong())));

            if (dimensionGroup != null)
            {
                // The dimension group, text-note group and tag entries are all deleted under the
                // same ID, because MakeDimensioning saved the text notes and tags with the
                // dimension group's id.
                itemsProvider.DimensionGroupRepository.Delete(dimensionGroup.ID);
                itemsProvider.TextNoteGroupEntityRepository.Delete(dimensionGroup.ID);
                itemsProvider.TagEntityRepository.Delete(dimensionGroup.ID);
            }
        }
    }
}
