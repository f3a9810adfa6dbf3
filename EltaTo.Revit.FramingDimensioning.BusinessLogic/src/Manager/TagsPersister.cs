/*
 * Records a set of tags under one dimension group id. Each tag element gets the group id written
 * into its own extensible storage. The group, carrying the configuration id and name, the tag ids
 * and optionally the document elements, is then saved once to the injected repository. Every Save
 * overload funnels into the five-argument IndependentTag version, and DimensionAndTag inputs are
 * projected to their Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager
{
  public class TagsPersister
  {
    private readonly Guid _configID;
    private readonly string _configName;
    
    private readonly IRepository<DimensionGroup> _repository;

    public TagsPersister(MeasureConfiguration config, IRepository<DimensionGroup> dimensionRepository) : this(config.ID, config.Name, dimensionRepository)
    {
    }

    public TagsPersister(Guid id, string configName, IRepository<DimensionGroup> repository)
    {
      _configID = id;
      _configName = configName;
      _repository = repository;
    }

    public void Save(IEnumerable<DimensionAndTag> textNotes, Guid assosiatedDimensionGroupGuid)
    {
      // Select is lazy, so the DimensionAndTag source is enumerated only during the tag loop of
      // the final overload.
      Save(textNotes.Select(x => x.Tag),assosiatedDimensionGroupGuid);
    }

    public void Save(IEnumerable<IndependentTag> textNotes, Guid assosiatedDimensionGroupGuid)
    {
      // Passes false for saveWithElements, so the empty sequence is never read and
      // ElementsInDocument keeps whatever DimensionGroup sets.
      Save(textNotes, Enumerable.Empty<ElementInDocument>(), false, assosiatedDimensionGroupGuid);
    }

    public void Save(IEnumerable<IndependentTag> textNotes, IEnumerable<ElementInDocument> elementIds, Guid assosiatedDimensionGroupGuid)
    {
      Save(textNotes, elementIds, true, assosiatedDimensionGroupGuid);
    }

    public void Save(IEnumerable<DimensionAndTag> textNotes, IEnumerable<ElementInDocument> elementIds, bool saveWithElements, Guid assosiatedDimensionGroupGuid)
    {
      Save(textNotes.Select(x => x.Tag), elementIds, saveWithElements, assosiatedDimensionGroupGuid);
    }

    public void Save(IEnumerable<IndependentTag> textNotes, IEnumerable<ElementInDocument> elementIds, bool saveWithElements, Guid assosiatedDimensionGroupGuid)
    {
      var dimensionGroup = new DimensionGroup(assosiatedDimensionGroupGuid)
                           {
                             ConfigID = _configID,
                             ConfigName = _configName
                           };

      if (saveWithElements)
        dimensionGroup.ElementsInDocument = elementIds.ToList();

      // Tags are written one by one before the group is saved. If one write throws, the earlier
      // tags already carry the id but the group is not saved. An empty sequence still saves a
      // group with no dimensions.
      foreach (var reference in textNotes)
      {
        // A new repository is made for each tag, bound to that tag element and to a schema named
        // TagRepository, with Guid.Parse given as its conversion.
        ISaveRepository<string> entityRepo = new EntityRepository<string>(new ElementProvider<Element>(reference),
                                                                          new TagsSchemaProvider(new SchemaFactory("TagRepository")),
                                                                          data => Guid.Parse(data));

        entityRepo.Save(dimensionGroup.ID.ToString());
        dimensionGroup.Dimensions.Add(reference.Id.IntOrLong());
      }

      _repository.Save(dimensionGroup);
    }
  }
}
