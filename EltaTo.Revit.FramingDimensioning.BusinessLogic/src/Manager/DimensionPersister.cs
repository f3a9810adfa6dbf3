/*
 * Writes a new dimension group record for a set of dimensions, tagged with a configuration's ID
 * and name. Each dimension element gets the group's ID written onto it through an entity
 * repository. The group lists the dimensions' element id values and, if requested, the measured
 * elements. It is saved to the repository and its ID is returned, so callers can file text notes
 * and tags under the same group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    public class DimensionPersister
    {
        
        private System.Guid _configID;
        private string _configName;
        private readonly IRepository<DimensionGroup> _dimensionRepository;

        public DimensionPersister(MeasureConfiguration config, IRepository<DimensionGroup> dimensionRepository) : this(config.ID, config.Name, dimensionRepository) {}

        public DimensionPersister(System.Guid id, string configName, IRepository<DimensionGroup> dimensionRepository)
        {
            _configID = id;
            _configName = configName;
            _dimensionRepository = dimensionRepository;
        }

        /// <summary>
        /// Saves the group without an element list, so a later update measures from the view.
        /// </summary>
        public System.Guid SaveDimensions(IEnumerable<Dimension> dimensions)
        {
            return SaveDimensions(dimensions, Enumerable.Empty<ElementInDocument>().ToList(), false);
        }

        public System.Guid SaveDimensions(IEnumerable<Dimension> dimensions, IEnumerable<ElementInDocument> elementIds)
        {
            return SaveDimensions(dimensions, elementIds, true);
        }

        /// <summary>
        /// saveWithElements decides whether ElementsInDocument is set at all; when it is false,
        /// elementIds is ignored.
        /// </summary>
        public System.Guid SaveDimensions(IEnumerable<Dimension> dimensions, IEnumerable<ElementInDocument> elementIds, bool saveWithElements)
        {
            var dimensionGroup = new DimensionGroup();
            dimensionGroup.ConfigID = _configID;
            dimensionGroup.ConfigName = _configName;
            if (saveWithElements)
            {
                dimensionGroup.ElementsInDocument = elementIds.ToList();
            }
            foreach (var dim in dimensions)
            {
                // A new entity repository is built for each dimension, and it stores the group ID
                // string on that dimension. The Guid.Parse delegate reads such a string back into
                // a GUID.
                ISaveRepository<string> entityRepository = new EntityRepository<string>(new ElementProvider<Dimension>(dim), s => System.Guid.Parse(s));
                entityRepository.Save(dimensionGroup.ID.ToString());
                // The dimension's element id is stored as a number (IntOrLong), not as a Revit
                // ElementId.
                dimensionGroup.Dimensions.Add(dim.Id.IntOrLong());
            }

            _dimensionRepository.Save(dimensionGroup);
            return dimensionGroup.ID;
        }
    }
}
