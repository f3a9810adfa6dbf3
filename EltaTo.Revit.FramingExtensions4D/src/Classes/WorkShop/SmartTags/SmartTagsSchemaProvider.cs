using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.Common.Factories;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// The schema under which a view keeps its smart tag groups.
    /// </summary>
    public class SmartTagsSchemaProvider : IProvider<Schema>
    {
        private readonly SchemaFactory _schemaFactory;

        public SmartTagsSchemaProvider(SchemaFactory schemaFactory)
        {
            _schemaFactory = schemaFactory;
        }

        public Schema Provide()
        {
            return _schemaFactory.Create();
        }
    }
}
