using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.Common.Factories;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The schema under which a tag keeps the ID of its dimension group.
    /// </summary>
    public class TagsSchemaProvider : IProvider<Schema>
    {
        private readonly SchemaFactory _schemaFactory;

        public TagsSchemaProvider(SchemaFactory schemaFactory)
        {
            _schemaFactory = schemaFactory;
        }

        public Schema Provide()
        {
            return _schemaFactory.Create();
        }
    }
}
