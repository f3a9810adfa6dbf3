/*
 * Saves text notes as a group record that reuses the ID of the dimension group they belong to,
 * tagged with the configuration's ID and name. Each note gets that ID written onto it through an
 * entity repository that uses the text note schema. The group lists the notes' element id values
 * and, if requested, the measured elements. The record is then saved, and it returns nothing
 * because the ID is already known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    public class TextNotesPersister
    {

        private readonly System.Guid _configID;
        private readonly string _configName;
        private readonly IRepository<DimensionGroup> _repository;

        public TextNotesPersister(MeasureConfiguration config, IRepository<DimensionGroup> dimensionRepository) : this(config.ID, config.Name, dimensionRepository) { }

        public TextNotesPersister(System.Guid id, string configName, IRepository<DimensionGroup> repository)
        {
            _configID = id;
            _configName = configName;
            _repository = repository;
        }
        /// <summary>
        /// Saves without an element list, as for dimensions saved without elements.
        /// </summary>
        public void Save(IEnumerable<TextNote> textNotes, System.Guid assosiatedDimensionGroupGuid)
        {
            Save(textNotes, Enumerable.Empty<ElementInDocument>().ToList(), false, assosiatedDimensionGroupGuid);
        }
        public void Save(IEnumerable<TextNote> textNotes, IEnumerable<ElementInDocument> elementIds, System.Guid assosiatedDimensionGroupGuid)
        {
            Save(textNotes, elementIds, true, assosiatedDimensionGroupGuid);
        }

        public void Save(IEnumerable<TextNote> textNotes, IEnumerable<ElementInDocument> elementIds, bool saveWithElements, System.Guid assosiatedDimensionGroupGuid)
        {
            
            // The group takes the dimension group's GUID instead of a new one, so a single
            // Delete(ID) on each repository finds both records.
            var dimensionGroup = new DimensionGroup(assosiatedDimensionGroupGuid);
            dimensionGroup.ConfigID = _configID;
            dimensionGroup.ConfigName = _configName;
            if (saveWithElements)
            {
                // When saveWithElements is false, elementIds is ignored and ElementsInDocument
                // keeps whatever the constructor set.
                dimensionGroup.ElementsInDocument = elementIds.ToList();
            }
            foreach (var dim in textNotes)
            {
                // Unlike the dimension persister, this passes its own TextNoteSchemaProvider built
                // from the "TextNoteRepository" schema factory.
                ISaveRepository<string> entityRepository = new EntityRepository<string>(new ElementProvider<TextNote>(dim), new TextNoteSchemaProvider(new SchemaFactory("TextNoteRepository")), s => System.Guid.Parse(s));
                entityRepository.Save(dimensionGroup.ID.ToString());
                // Text note ids go into the Dimensions list, which this group type uses for every
                // annotation kind.
                dimensionGroup.Dimensions.Add(dim.Id.IntOrLong());
            }

            _repository.Save(dimensionGroup);
        }
    }
}
