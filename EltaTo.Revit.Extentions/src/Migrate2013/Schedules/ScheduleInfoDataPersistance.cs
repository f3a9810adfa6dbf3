/*
 * Stores a ScheduleInfo, serialized to XML, on ViewSchedule elements through Revit extensible
 * storage, and finds a schedule again by its configuration UID. The schema, keyed by a fixed GUID,
 * has one string-to-string map field, and the map's only key is the field's own name. PersistOn
 * gets or creates the schema, reuses the element's existing entity and map when there is one,
 * writes the entry and sets the entity back on the element; like any Revit document change this
 * needs an open transaction. The lookup only reads the schema and returns null while it is not
 * registered.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.Visual;
using EltaTo.Revit.Extentions.Utilities;

namespace EltaTo.Revit.Extentions.Migrate2013.Schedules
{
    public class ScheduleInfo
    {
        private string _configurationUID;
        public string ConfigurationUID
        {
            get { return _configurationUID; }
            set { _configurationUID = value; }
        }

        public ScheduleInfo()
        { }
        public ScheduleInfo(string configurationUID)
        {
            _configurationUID = configurationUID;
        }
        /// <summary>
        /// The entity is replaced on every call, so the last ScheduleInfo persisted wins.
        /// </summary>
        public void PersistOn(Autodesk.Revit.DB.ViewSchedule viewSchedule)
        {
            var schema = EltaTo.Revit.Extentions.Migrate2013.Schedules.ScheduleInfoDataPersistance.GetOrCreateSchema();
            if (schema != null)
            {
                // This new entity is kept only when the schedule has no valid entity for the
                // schema yet.
                var entity = new Entity(schema);
                var elementEntity = viewSchedule.GetEntity(schema);

                IDictionary<string, string> data = new Dictionary<string, string>();

                var field = schema.GetField(ScheduleInfoDataPersistance.FieldName);
                if (elementEntity.IsValid())
                {
                    entity = elementEntity;
                    data = entity.Get<IDictionary<string, string>>(field);
                }

                // update or add element config
                if (data.ContainsKey(ScheduleInfoDataPersistance.FieldName))
                {
                    // The key is the field name itself, so each schedule keeps a single entry and
                    // repeat calls overwrite it.
                    data[ScheduleInfoDataPersistance.FieldName] = Serializer.SerializeXml(this);
                }
                else
                {
                    data.Add(ScheduleInfoDataPersistance.FieldName, Serializer.SerializeXml(this));
                }

                entity.Set(field, data);
                viewSchedule.SetEntity(entity);
            }
        }
    }
    public static class ScheduleInfoDataPersistance
    {
        /// <summary>
        /// Existing data is found by this GUID, so changing it would stop this code from reading
        /// schedules written before.
        /// </summary>
        private static Guid _schemaGuid = new Guid("0DCC32FB-D56E-458B-9AA1-642019A48480");
        private static string _schemaName = "tools4Revit_ScheduleInfo";
        private static string _documentation = "Schema for Additional Schedule information.";
        private static string _fieldName = "ScheduleInfo";
        public static string FieldName
        {
            get { return _fieldName; }
        }

        /// <summary>
        /// Called only when Lookup finds no schema for the GUID; Finish registers the definition,
        /// with public read and write access.
        /// </summary>
        static Schema CreateSchema()
        {
            SchemaBuilder schemaBuilder;

            // Create the schema builder

            schemaBuilder = new SchemaBuilder(_schemaGuid);

            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);

            schemaBuilder.SetVendorId("AGAC");
            schemaBuilder.SetSchemaName(_schemaName);

            if (_documentation != null)
            {
                schemaBuilder.SetDocumentation(_documentation);
            }

            // create a map field to store the serialized schedule information.
            schemaBuilder.AddMapField(_fieldName, typeof(string), typeof(string)).SetDocumentation(_documentation);

            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Never creates the schema; returns null when it is not registered or the lookup throws.
        /// </summary>
        public static Schema GetSchema()
        {
            Schema schema;
            try
            {
                schema = Schema.Lookup(_schemaGuid);
                return schema;
            }
            catch (Exception)
            { }
            return null;
        }
        /// <summary>
        /// Any exception gives null, in which case PersistOn writes nothing.
        /// </summary>
        public static Schema GetOrCreateSchema()
        {
            try
            {
                Schema schema = Schema.Lookup(_schemaGuid);
                if (schema == null)
                {
                    schema = CreateSchema();
                }
                return schema;
            }
            catch (Exception)
            { }
            return null;
        }

        /// <summary>
        /// Scans every ViewSchedule and returns the first whose stored UID equals the argument by
        /// plain string equality. An exception anywhere, such as a map without the expected key or
        /// an entry that does not deserialize, ends the whole scan with null even if a later
        /// schedule would match.
        /// </summary>
        public static ViewSchedule GetScheduleByExtendedDataScheduleInfo(Autodesk.Revit.DB.Document document, string configurationUID)
        {
            try
            {
                var schema = ScheduleInfoDataPersistance.GetSchema();

                if (schema != null)
                {
                    var filter = new Autodesk.Revit.DB.ElementClassFilter(typeof(Autodesk.Revit.DB.ViewSchedule));

                    Autodesk.Revit.DB.FilteredElementCollector fec = new Autodesk.Revit.DB.FilteredElementCollector(document);
                    fec.WherePasses(filter);
                    foreach (var element in fec)
                    {
                        if (element != null)
                        {
                            var entity = element.GetEntity(schema);
                            // Elements never written to return an invalid entity and are skipped.
                            if (entity != null && entity.IsValid())
                            {
                                var scheduleInfo = EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(entity.Get<IDictionary<string, string>>(ScheduleInfoDataPersistance.FieldName)[ScheduleInfoDataPersistance.FieldName], typeof(ScheduleInfo), true) as ScheduleInfo;
                                if (scheduleInfo.ConfigurationUID == configurationUID)
                                {
                                    return element as Autodesk.Revit.DB.ViewSchedule;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }

            return null;
        }
    }
}
