/*
 * Persists a string-to-string dictionary on a Revit element through extensible storage. Save turns
 * the entries into a list of key/value items, serializes that list to XML and stores the text in
 * one string field. Load reads that field back and rebuilds the dictionary. Both go through
 * GetSchema, which reuses the registered schema or builds it the first time it is needed.
 */
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData
{
    /// <summary>
    /// Named texts kept on an element between sort mark runs, in the element's extensible storage.
    /// </summary>
    public class SMElementData : Dictionary<string, string>
    {
        /// <summary>
        /// Load finds earlier data only while this GUID and FieldName stay unchanged.
        /// </summary>
        private static readonly Guid SchemaGuid = new Guid("6f0f4d0e-7a51-4c38-9a52-0b2f8c1d5e21");
        private const string FieldName = "SortMarkData";

        private static Schema GetSchema()
        {
            // The builder runs only when no schema with this GUID is registered yet, so Finish is
            // reached at most once for it.
            var schema = Schema.Lookup(SchemaGuid);
            if (schema == null)
            {
                var builder = new SchemaBuilder(SchemaGuid);
                builder.SetSchemaName("SortMarkElementData");
                builder.SetReadAccessLevel(AccessLevel.Public);
                builder.SetWriteAccessLevel(AccessLevel.Public);
                builder.AddSimpleField(FieldName, typeof(string));
                schema = builder.Finish();
            }

            return schema;
        }

        /// <summary>Null when the element carries no sort mark data.</summary>
        public static SMElementData Load(Element element)
        {
            var entity = element?.GetEntity(GetSchema());
            if (entity == null || !entity.IsValid())
                return null;

            var text = entity.Get<string>(FieldName);
            if (string.IsNullOrEmpty(text))
                return null;

            // Items with a repeated key collapse to the last one, because the indexer overwrites
            // earlier entries.
            var items = (List<SMElementDataItem>)new XmlSerializer(typeof(List<SMElementDataItem>)).Deserialize(new StringReader(text));
            var data = new SMElementData();
            foreach (var item in items)
                data[item.Key] = item.Value;
            return data;
        }

        public void Save(Element element)
        {
            var items = this.Select(x => new SMElementDataItem { Key = x.Key, Value = x.Value }).ToList();
            var writer = new StringWriter();
            new XmlSerializer(typeof(List<SMElementDataItem>)).Serialize(writer, items);

            var entity = new Entity(GetSchema());
            entity.Set(FieldName, writer.ToString());
            // This replaces any entity of this schema already on the element. As a model change it
            // needs an open transaction.
            element.SetEntity(entity);
        }
    }
}
