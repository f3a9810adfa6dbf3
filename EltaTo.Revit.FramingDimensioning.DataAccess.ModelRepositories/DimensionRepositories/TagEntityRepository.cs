using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>
    /// The tag groups made in a view with its dimension groups, under the same IDs: kept like the
    /// dimension groups, in the tags' schema.
    /// </summary>
    public class TagEntityRepository : DimensionGroupEntityRepository
    {
        public TagEntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<DimensionGroup, Guid> keyProvider)
            : base(elementProvider, schemaProvider, keyProvider)
        {
        }
    }
}
