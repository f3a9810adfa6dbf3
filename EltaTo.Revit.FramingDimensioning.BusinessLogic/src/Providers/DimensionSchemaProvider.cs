using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.Common.Factories;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The schema under which a dimension keeps the ID of its dimension group, and a view its
    /// dimension groups.
    /// </summary>
    public class DimensionSchemaProvider : IProvider<Schema>
    {
        private readonly SchemaFactory _schemaFactory;

        public DimensionSchemaProvider(SchemaFactory schemaFactory)
        {
            _schemaFactory = schemaFactory;
        }

        public Schema Provide()
        {
            return _schemaFactory.Create();
        }
    }
}
