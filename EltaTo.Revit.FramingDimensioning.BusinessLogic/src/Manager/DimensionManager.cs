/*
 * Rebuilds and removes the dimension groups that earlier runs saved: each group holds the
 * dimensions, text notes and tags it created under one shared group ID. Public entry points work
 * either on the group IDs returned by the element repository or on every stored group. They
 * resolve a measure configuration, then call the private Update, which deletes the group's old
 * annotations from all three repositories. It then measures the elements again and saves the new
 * dimensions, notes and tags through the persisters. The notes and tags are saved under the ID
 * returned for the new dimension group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.Common;
using EltaTo.Revit.FramingDimensioning.Common.Messaging;
using EltaTo.Revit.FramingDimensioning.Common.Selectors;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
    public class DimensionManager
    {
        
        /// <summary>
        /// Returns group ID strings, not element ids; every public method except UpdateAll starts
        /// from this list.
        /// </summary>
        private readonly IGetRepositoryWithMaybe<string> _elementRepository;
        private readonly IRepository<DimensionGroup> _dimensionsRepository;
        private readonly IRepository<DimensionGroup> _textNotesRepository;
        private IMessenger _messenger;
        private readonly IRepository<DimensionGroup> _tagRepository;

        public DimensionManager(IGetRepositoryWithMaybe<string> elementRepository, IRepository<DimensionGroup> dimensionsRepository, IRepository<DimensionGroup> textNotesRepository, IRepository<DimensionGroup> tagRepository, IMessenger messenger)
        {
            _tagRepository = tagRepository;
            _elementRepository = elementRepository;
            _dimensionsRepository = dimensionsRepository;
            _textNotesRepository = textNotesRepository;
            _messenger = messenger;
        }

        
        /// <summary>
        /// Removes the dimensions, text notes and tags of each group returned by the element
        /// repository, using the same parsed GUID for all three repositories.
        /// </summary>
        public void Delete()
        {
            var guids = _elementRepository.Get();
            foreach (var id in guids)
            {
                // Guid.Parse throws FormatException on a string that is not a GUID, which stops
                // the loop partway through.
                _dimensionsRepository.Delete(Guid.Parse(id));
                _textNotesRepository.Delete(Guid.Parse(id));
                // The null-conditional call lets this method run when no tag repository was
                // supplied.
                _tagRepository?.Delete(Guid.Parse(id));
            }
        }

        /// <summary>
        /// Re-measures each group returned by the element repository with the configuration found
        /// under the group's stored ConfigName.
        /// </summary>
        public void Update(IGetRepositoryWithMaybe<MeasureConfiguration> measureConfigRepository, ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory, ISmartDimensionsAvailableParameterFilters parametersProvider)
        {
            var guids = _elementRepository.Get();
            
            foreach (var id in guids)
            {
                // Parsing and printing the GUID again turns any accepted input format (braces,
                // upper case) into the lowercase hyphenated form before the lookup.
                _dimensionsRepository.Get(Guid.Parse(id).ToString()).Do(dg =>
                {
                    // A group with an empty ConfigID is only reported and skipped, even if a
                    // configuration exists under its name.
                    if (dg.ConfigID == Guid.Empty)
                    {
                        _messenger.ShowMessage("Dimension doesn't have any configuration.", "Not found");
                        return;
                    }

                    Update(dg, measureConfigRepository, elementMeasurerGeneric, elementMeasureFactory, parametersProvider);

                });
            }
        }

        /// <summary>
        /// Applies one given configuration to every group returned by the element repository, with
        /// no check of the group's own ConfigID or ConfigName.
        /// </summary>
        public void Update(MeasureConfiguration measureConfig, ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory, ISmartDimensionsAvailableParameterFilters parametersProvider)
        {
            var guids = _elementRepository.Get();
            foreach (var id in guids)
            {
                _dimensionsRepository.Get(Guid.Parse(id).ToString()).Do(dg =>
                {
                    Update(dg, measureConfig, elementMeasurerGeneric, elementMeasureFactory, parametersProvider);
                });
            }
        }

        /// <summary>
        /// Goes through every group in the dimensions repository instead of the group ID list from
        /// the element repository.
        /// </summary>
        public void UpdateAll(IGetRepositoryWithMaybe<MeasureConfiguration> measureConfigRepository, ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory, ISmartDimensionsAvailableParameterFilters parametersProvider)
        {
            var dimensions = _dimensionsRepository.Get();
            foreach (var dimension in dimensions)
            {
                Update(dimension, measureConfigRepository, elementMeasurerGeneric, elementMeasureFactory, parametersProvider);
            }
        }
        
        /// <summary>
        /// Looks the configuration up by name, so a renamed configuration is reported as missing
        /// here.
        /// </summary>
        private void Update(DimensionGroup dimensionGroup, IGetRepositoryWithMaybe<MeasureConfiguration> measureConfigRepository, ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory, ISmartDimensionsAvailableParameterFilters parametersProvider)
        {
            var conf = measureConfigRepository.Get(dimensionGroup.ConfigName);
            if(!conf.HasValue)
                _messenger.ShowMessage($"Configuration \"{dimensionGroup.ConfigName}\" does not exist anymore.", "Not found");
            conf.Do(config => Update(dimensionGroup, config, elementMeasurerGeneric, elementMeasureFactory, parametersProvider));
        }

        /// <summary>
        /// The old annotations are deleted first, so the new measurement does not leave the
        /// previous set next to the new one. The group's element list then decides what gets
        /// measured.
        /// </summary>
        private void Update(DimensionGroup dimensionGroup, MeasureConfiguration config, ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory, ISmartDimensionsAvailableParameterFilters parametersProvider)
        {
            _dimensionsRepository.Delete(dimensionGroup.ID);
            _textNotesRepository.Delete(dimensionGroup.ID);
            _tagRepository.Delete(dimensionGroup.ID);

            var msnMngFactory = new MeasurementManagerFactoryByConfig(elementMeasurerGeneric.ViewProvider);

            // A group saved with an element list (Count > 0) is re-measured on those same
            // elements; a group with an empty list is re-measured on whatever the current view
            // shows.
            var hasElements = dimensionGroup.ElementsInDocument.Count > 0;
            
            var viewProvider = elementMeasurerGeneric.ViewProvider;
            // When elements come from LoadElementsFromDocument, this is a lazy iterator, so each
            // later enumeration (measuring and each Select below) runs the document lookups again.
            var elements = hasElements
                ? LoadElementsFromDocument(dimensionGroup.ElementsInDocument, viewProvider)
                : LoadElementsFromView(viewProvider, config.Settings.TotalMeasureDetails.MeasureElementsFromLinkedModels);
            var elementMeasure = elementMeasureFactory.Create(config);
            var msnMng = msnMngFactory.Create(config.Settings);
            IList<TextNote> notes;
            IList<DimensionAndTag> tags;
            var dimensions = elementMeasurerGeneric.MeasureElements(elements, elementMeasure, msnMng, parametersProvider, out notes, out tags, true, true, true, null,  config.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText);

            var dimensionPersister = new DimensionPersister(config, _dimensionsRepository);
            // The returned ID ties the groups together: text notes and tags are saved under the
            // same GUID, which is what lets the three Delete calls above remove them together next
            // time.
            var id = dimensionPersister.SaveDimensions(dimensions, hasElements ? elements.Select(e=> e.GetElementAndDocument()) : Enumerable.Empty<ElementInDocument>(), hasElements);
            var textPersister = new TextNotesPersister(config, _textNotesRepository);
            textPersister.Save(notes, hasElements ? elements.Select(e => e.GetElementAndDocument()) : Enumerable.Empty<ElementInDocument>(), hasElements, id);

            // A tag group is only written when measuring produced at least one tag.
            if (tags.Any())
            {
                var tagPersister = new TagsPersister(config, _tagRepository);
                tagPersister.Save(tags, hasElements ? elements.Select(e => e.GetElementAndDocument()) : Enumerable.Empty<ElementInDocument>(), hasElements, id);
            }
        }

        /// <summary>
        /// Turns stored element references back into elements: an empty DocumentId means the host
        /// document. Otherwise, it is matched against the PathName of each linked document.
        /// </summary>
        private IEnumerable<ElementOrLinkedElement> LoadElementsFromDocument(IEnumerable<ElementInDocument> elementIds, IProvider<View> viewProvider)
        {
            var doc = viewProvider.Provide().Document;
            foreach (var id in elementIds)
            {
                var elementDoc = doc;
                if (!string.IsNullOrWhiteSpace(id.DocumentId))
                {
                    // If no linked document has that path, the lookup falls back to the host
                    // document instead of skipping the entry.
                    var linkedDoc = doc.GetLinkedDocuments().Find(x => x.PathName == id.DocumentId);
                    if (linkedDoc != null) 
                        elementDoc = linkedDoc;
                }
                    
                var element = elementDoc.GetElement(ElementIdWrapper.Create(id.ElementId));
                // Elements that no longer exist are dropped silently, so the rebuilt group can
                // hold fewer elements than before. The host document is passed even for linked
                // elements.
                if (element != null)
                    yield return new ElementOrLinkedElement(element, doc);
            }
        }

        /// <summary>
        /// Delegates to the view selector; includeFromLinked comes from the configuration's
        /// MeasureElementsFromLinkedModels setting.
        /// </summary>
        private IEnumerable<ElementOrLinkedElement> LoadElementsFromView(IProvider<View> viewProvider, bool includeFromLinked)
        {
            var selector = new ElementsSelectorFromView(viewProvider);
            return selector.Provide(includeFromLinked);
        }
        
    }
}
