using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// Keeps one piece of information of type T on an element: the XML of the value, in a text
    /// field of an extensible storage schema that is created on first use.
    /// </summary>
    public class GeneralElementSchema<T> where T : class
    {
        private readonly Guid _schemaId;
        private readonly string _name;
        private readonly string _description;
        private readonly string _fieldName;

        public GeneralElementSchema(Guid guid, string schemaName, string schemaDescription, string variableName)
        {
            _schemaId = guid;
            _name = schemaName;
            _description = schemaDescription;
            _fieldName = variableName;
        }

        private Schema GetSchema()
        {
            var schema = Schema.Lookup(_schemaId);
            if (schema != null)
                return schema;

            var builder = new SchemaBuilder(_schemaId);
            builder.SetSchemaName(_name);
            builder.SetDocumentation(_description);
            builder.AddSimpleField(_fieldName, typeof(string));
            return builder.Finish();
        }

        /// <summary>
        /// Replaces what the element kept before.
        /// </summary>
        public void SaveInfo(Element element, T info)
        {
            var entity = new Entity(GetSchema());
            entity.Set(_fieldName, Serialize(info));
            element.SetEntity(entity);
        }

        /// <summary>
        /// Null when the element keeps no information under this schema.
        /// </summary>
        public T GetInfo(Element element)
        {
            var entity = element.GetEntity(GetSchema());
            if (entity == null || !entity.IsValid())
                return null;

            var xml = entity.Get<string>(_fieldName);
            return string.IsNullOrEmpty(xml) ? null : Deserialize(xml);
        }

        /// <summary>
        /// Whether the element keeps information under this schema.
        /// </summary>
        public bool HasInfo(Element element)
        {
            var entity = element.GetEntity(GetSchema());
            return entity != null && entity.IsValid() && !string.IsNullOrEmpty(entity.Get<string>(_fieldName));
        }

        /// <summary>
        /// Removes what the element keeps under this schema.
        /// </summary>
        public void DeleteAllFrom(Element element)
        {
            element.DeleteEntity(GetSchema());
        }

        private static string Serialize(T info)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, info);
                return writer.ToString();
            }
        }

        private static T Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
