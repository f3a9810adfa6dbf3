/*
 * Keeps HostInfo records as XML strings, one per DataStorage element, and matches them by the
 * HostGuid inside the XML rather than by element. The schema identity comes from the four settable
 * properties, and CreateRoofSplitHostDataSchema fills them with one fixed set. Save first runs
 * DeleteAllFrom for the record's HostGuid and then creates a new DataStorage, so it replaces
 * earlier records for that host. GetAll deserializes every valid entity of the schema. The field
 * holds a plain string, read with Get<string>, unlike the map fields of the other schema classes.
 */
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.ExtensibleStorageUtils;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.SplitExtentions.Models;
using EltaTo.Utilities;
using SerializationUtils = EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;

namespace EltaTo.SplitExtentions.Persistance.Schemas
{
    public class HostInfoPersistanceSchema
    {
        public Guid SchemaGuid { get; set; }
        public string SchemaName { get; set; }
        public string Documentation { get; set; }
        public string FieldName { get; set; }

        public Schema GetOrCreateSchema()
        {
            // Every method here goes through this call, so all four properties must be set first.
            return SchemaUtils.GetOrCreateSchema(SchemaName, SchemaGuid, FieldName, Documentation);
        }

        /// <summary>
        /// Has no try/catch, so exceptions propagate. A null info fails at info.HostGuid before
        /// anything is deleted. DataStorage.Create changes the document and needs an open Revit
        /// transaction.
        /// </summary>
        public void Save(Document doc, HostInfo info)
        {
            DeleteAllFrom(doc, info.HostGuid);

            DataStorage dataStorage = DataStorage.Create(doc);
            Entity entityV = new Entity(GetOrCreateSchema());
            entityV.Set(FieldName, SerializationUtils.Serializer.SerializeXml(info));
            dataStorage.SetEntity(entityV);
        }

        /// <summary>
        /// Scans every DataStorage in the document. Storages without this schema's entity, or whose
        /// XML fails to deserialize, fall into the inner catch and are skipped. UniqueIds are
        /// collected first and deleted only after the scan, so no element is removed while the
        /// collector is still being iterated.
        /// </summary>
        public void DeleteAllFrom(Document doc, string hostGuid)
        {
            try
            {
                Schema schema = GetOrCreateSchema();

                FilteredElementCollector dataStorageCollector = new FilteredElementCollector(doc).OfClass(typeof(DataStorage));

                var listToDelete = new List<string>();

                foreach (DataStorage storage in dataStorageCollector)
                {
                    try
                    {
                        var currentEntity = storage.GetEntity(schema);
                        if (currentEntity != null && currentEntity.IsValid())
                        {
                            // The HostInfo is deserialized only to compare its HostGuid with the
                            // requested one.
                            var roofLayoutInfo = SerializationUtils.Serializer.DeserializeXml(currentEntity.Get<string>(FieldName).ToString(), typeof(HostInfo), true) as HostInfo;
                            if (roofLayoutInfo != null && roofLayoutInfo.HostGuid == hostGuid)
                            {
                                listToDelete.Add(storage.UniqueId);
                            }
                        }
                    }
                    catch 
                    {

                    }
                }

                // Deletion runs only when at least one match was found.
                if (!CollectionUtils.IsNullOrEmptyIList(listToDelete))
                {
                    DocumentUtils.DeleteElements(doc, listToDelete);
                }
            }
            catch 
            {

            }
        }

        /// <summary>
        /// Returns an empty list when nothing is stored or the lookup fails. A record whose XML
        /// does not come back as a HostInfo is dropped. An exception partway through ends the loop
        /// and returns what was gathered so far.
        /// </summary>
        public List<HostInfo> GetAll(Document doc)
        {
            var result = new List<HostInfo>();
            try
            {
                var entities = DataStorageUtils.GetSchemaEntities(doc, GetOrCreateSchema());
                if (!CollectionUtils.IsNullOrEmptyIList(entities))
                {
                    foreach (var entity in entities)
                    {
                        if (entity != null && entity.IsValid())
                        {
                            var roofLayoutInfo = SerializationUtils.Serializer.DeserializeXml(entity.Get<string>(FieldName).ToString(), typeof(HostInfo), true) as HostInfo;
                            if (roofLayoutInfo != null)
                            {
                                result.Add(roofLayoutInfo);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;   
        }


        /// <summary>
        /// Settings for the one preset of this class. The GUID fixes which DataStorage entities
        /// GetAll and DeleteAllFrom see.
        /// </summary>
        public static HostInfoPersistanceSchema CreateRoofSplitHostDataSchema()
        {
            HostInfoPersistanceSchema result = new HostInfoPersistanceSchema();
            result.SchemaGuid = new Guid("C9BA1345-8A4B-4CD5-A934-FE3B6686E059");
            result.SchemaName = "Tools4Revit_RoofLayoutInfo";
            result.Documentation = "Schema for Roof Layout Information.";
            result.FieldName = "RoofLayoutInfo";
            return result;
        }
    } 
}
