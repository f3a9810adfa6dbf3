using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>
    /// The text note groups made in a view with its dimension groups, under the same IDs: kept
    /// like the dimension groups, in the text notes' schema.
    /// </summary>
    public class TextNotesGroupEntityRepository : DimensionGroupEntityRepository
    {
        public TextNotesGroupEntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<DimensionGroup, Guid> keyProvider)
            : base(elementProvider, schemaProvider, keyProvider)
        {
        }
    }
}
