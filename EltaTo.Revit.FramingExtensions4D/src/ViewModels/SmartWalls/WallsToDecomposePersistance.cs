/*
 * Stores, in Revit extensible storage on each wall type, an XML record that links each layer of a
 * multi-layer wall type to a single-layer wall type, and reads it back to resolve that link for a
 * layer. WallsToDecomposePersistance owns the schema: a fixed GUID with one string-to-string map
 * field, created on first write by GetOrCreateSchema. WallTypeToDecomoseWallsConfig lists the
 * candidate single-layer types and loads stored records through GetLinkInfo. It writes them with
 * Persist and PersistOn, and GetLinkedWallType resolves a layer. Every storage step swallows
 * exceptions and yields null or no change.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

using System;
using System.Collections.Generic;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using EltaTo.Revit.Extentions.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.ViewModels.SmartWalls
{
    public static class WallsToDecomposePersistance
    {
        #region private static methods

        /// <summary>
        /// This GUID identifies the schema in every document; stored records are found only by
        /// looking up this same GUID, so changing it leaves earlier records unreadable by this
        /// code.
        /// </summary>
        private static Guid _schemaGuid =
            new Guid("528D0C1D-E8A1-412F-A3E7-C764703C3FEB");

        private static string _schemaName = "tools4Revit_DecomposeWallsConfigurations";
        private static string _documentation = "Schema for decompose walls configuration";

        /// <summary>
        /// Used both as the schema field name and as the single key inside the map, so one map
        /// entry per wall type holds the whole XML record.
        /// </summary>
        private static string _fieldName = "LinkInfo";

        public static string FieldName
        {
            get { return _fieldName; }
        }

        private static Schema CreateSchema()
        {
            // First we create a SchemaBuilder object
            var schemaBuilder = new SchemaBuilder(_schemaGuid);

            // allow anyone to read the object
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);

            // allow anyone to write the object
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);

            // set the vendor id
            schemaBuilder.SetVendorId("YOUR_VENDOR_ID");

            // set the schema name
            schemaBuilder.SetSchemaName(_schemaName);

            // optional documentation value for the schema and the fields
            if (_documentation != null)
                schemaBuilder.SetDocumentation(_documentation);

            // create a field to store a map of string values
            schemaBuilder.AddMapField(_fieldName, typeof(string), typeof(string)).SetDocumentation(_documentation);

            // Finish returns the built schema, which Schema.Lookup then finds for the rest of the
            // session, so CreateSchema is reached only on the first miss.
            return schemaBuilder.Finish();
        }

        public static Schema GetSchema()
        {
            try
            {
                // Lookup returns null when no schema with this GUID exists yet, so readers get
                // null before anything has been written; exceptions also yield null.
                return Schema.Lookup(_schemaGuid);
            }
            catch (Exception exc)
            {
            }
            return null;
        }

        public static Schema GetOrCreateSchema()
        {
            try
            {
                Schema schemaRetrieved = Schema.Lookup(_schemaGuid);
                // Creating the schema only when Lookup misses avoids building a second schema with
                // the same GUID.
                if (schemaRetrieved == null)
                {
                    schemaRetrieved = CreateSchema();
                }
                return schemaRetrieved;
            }
            catch (Exception exc)
            {
            }
            return null;
        }

        #endregion private static methods
    }

    /// <summary>
    /// Configuration view model for decomposing walls: its host types are the multi-layer wall
    /// types, and the configurations offered per layer are the single-layer wall types.
    /// </summary>
    public class WallTypeToDecomoseWallsConfig : FrameHostTypesMegaConfig
    {
        private VisibilityOfFields _visibility = new VisibilityOfFields();

        [System.Xml.Serialization.XmlIgnore]
        public override VisibilityOfFields VisibilityOfFields { get => _visibility; set => _visibility = value; }
        /// <summary>
        /// Static and overwritten on each run of the document constructor, so all instances share
        /// the list from the latest construction.
        /// </summary>
        public static List<FrameConfigurationBaseSmartWalls> AllSmartWallsSingleLayerWalls;

        /// <summary>
        /// Leaves FrameHostTypes unset; only the document constructor fills it.
        /// </summary>
        public WallTypeToDecomoseWallsConfig()
        {
        }

        public WallTypeToDecomoseWallsConfig(Document doc, Type hostObjectType)
        {
            var all = new List<FrameConfigurationBaseSmartWalls>();
            FrameHostTypes = new List<HostObjectAttrbutesAndLayerInfo>();

            try
            {
                foreach (HostObjAttributes hostObject in CollectorUtils.GetElementTypesOfClass(doc, hostObjectType))
                {
                    var cs = CompoundStructureLayerUtils.GetCompoundStructure(hostObject);
                    if (cs != null)
                    {
                        // Only types with exactly one layer become offered configurations, named
                        // and keyed by the type and carrying its Width as thickness. For example,
                        // a one-layer type 0.5 wide yields thickness 0.5 with configuration type
                        // NONE. The WallType cast throws for a non-wall hostObjectType, and the
                        // catch then ends the scan, keeping the entries gathered so far.
                        if (cs.LayerCount == 1)
                        {
                            var thick = ((WallType)hostObject).Width;
                            all.Add(new FrameConfigurationBaseSmartWalls(hostObject.Name, hostObject.UniqueId,
                                Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE, 0, thick));
                        }
                    }
                }
            }
            catch
            {
            }

            AllSmartWallsSingleLayerWalls = all;

            var hostObjectTypes = new List<Type>() { hostObjectType };

            // GetLinkInfo is passed as the loader, so each host type's stored record is read while
            // Init builds FrameHostTypes.
            Init(doc, all, new List<FrameConfigurationBase>(), hostObjectTypes, GetLinkInfo, true);
            // Wires each layer's change callback to its host entry's OnPropertyChanged, so an edit
            // to a layer notifies the entry that owns it.
            FrameHostTypes.ForEach(x => x.LayerInfo.ForEach(y => y.opPropertyCahnged = x.OnPropertyChanged));
            //remove those with single layer
            FrameHostTypes.RemoveAll(x => x.LayerInfo.Count == 1);
        }

        public override void Persist()
        {
            try
            {
                foreach (var item in FrameHostTypes)
                {
                    // Entries without a host type are skipped. PersistOn catches its own failures,
                    // so one bad entry does not stop the rest. Revit requires an open transaction
                    // for SetEntity; without one, the write fails inside PersistOn's catch.
                    if (item != null && item.FrameHostTypeInfo != null &&
                        item.FrameHostTypeInfo.FrameHostType != null)
                    {
                        PersistOn(item.FrameHostTypeInfo.FrameHostType, item);
                    }
                }
            }
            catch
            {
            }
        }

        public void PersistOn(HostObjAttributes element, HostObjectAttrbutesAndLayerInfo info)
        {
            try
            {
                var wallsToDecomposeSchem = WallsToDecomposePersistance.GetOrCreateSchema();
                if (wallsToDecomposeSchem != null)
                {
                    Entity entity = new Entity(wallsToDecomposeSchem);//
                    // Starting from the existing entity and its map keeps any other keys already
                    // stored; only the LinkInfo key is replaced or added.
                    var oldEntity = element.GetEntity(wallsToDecomposeSchem);
                    IDictionary<string, string> map = new Dictionary<string, string>();
                    var fieldName = wallsToDecomposeSchem.GetField(WallsToDecomposePersistance.FieldName);
                    if (oldEntity.IsValid())
                    {
                        entity = oldEntity;
                        map = entity.Get<IDictionary<string, string>>(fieldName);
                    }
                    if (map.ContainsKey(WallsToDecomposePersistance.FieldName))
                    {
                        map[WallsToDecomposePersistance.FieldName] = info.SerializeXml();
                    }
                    else
                    {
                        map.Add(WallsToDecomposePersistance.FieldName, info.SerializeXml());
                    }
                    entity.Set(fieldName, map);
                    // SetEntity replaces the element's entity for this schema with the updated
                    // one.
                    element.SetEntity(entity);
                }
            }
            catch
            {
            }
        }

        public static HostObjectAttrbutesAndLayerInfo GetLinkInfo(HostObjAttributes frameHostType)
        {
            HostObjectAttrbutesAndLayerInfo result = null;
            try
            {
                if (frameHostType != null)
                {
                    // the link info is stored in an entity attached to the host type
                    var frameHostTypeInfoSchema = WallsToDecomposePersistance.GetSchema();
                    if (frameHostTypeInfoSchema != null)
                    {
                        // GetSchema does not create the schema, so in a document where nothing was
                        // ever stored this returns null without writing anything.
                        var existingFrameConfigInfo = frameHostType.GetEntity(frameHostTypeInfoSchema);
                        if (existingFrameConfigInfo != null)
                        {
                            if (existingFrameConfigInfo.IsValid())
                            {
                                // The map is read by field name and then indexed by the same name
                                // as its key; a missing key throws, is caught, and leaves the
                                // result null.
                                var map = existingFrameConfigInfo.Get<IDictionary<string, string>>(WallsToDecomposePersistance.FieldName);
                                try
                                {
                                    result = EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(map[WallsToDecomposePersistance.FieldName],
                                        typeof(HostObjectAttrbutesAndLayerInfo), true) as HostObjectAttrbutesAndLayerInfo;
                                }
                                catch
                                {
                                }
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

        public static Tuple<Autodesk.Revit.DB.WallType, bool> GetLinkedWallType(WallType wallType, CompoundStructureLayer layer)
        {
            try
            {
                // Loads the wall type's record through GetLinkInfo, then matches the given layer
                // by LayerId among the type's layers to find its configuration.
                var info = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(wallType, GetLinkInfo);

                if (info != null)
                {
                    var layerInfo = HostObjectProfileUtilities.GetAllLayers(wallType).
                        Find(x => x.Layer.LayerId == layer.LayerId);
                    if (layerInfo != null)
                    {
                        var conf = info.FindInConfig(wallType.Document, layerInfo);
                        if (conf != null)
                        {
                            // A wall type with the configured name and the stored thickness as its
                            // Width returns that type with the CreateWall flag. A configuration
                            // found without such a match returns null with the flag. A missing
                            // record, layer or configuration, or an exception, returns null.
                            // Example: stored thickness 0.5 against a same-named type 0.6 wide
                            // yields (null, CreateWall).
                            if (!string.IsNullOrWhiteSpace(conf.ConfigurationName))
                            {
                                var linkedHostType = CollectorUtils.GetWallTypes(wallType.Document).Find(x => x.Name == conf.ConfigurationName);
                                if (linkedHostType != null)
                                {
                                    // The thickness check rejects a same-named wall type whose
                                    // Width differs from the thickness stored in the
                                    // configuration.
                                    if (conf.ThickensApi.IsDoublesEqual(linkedHostType.Width))
                                    {
                                        return new Tuple<WallType, bool>(linkedHostType, conf.CreateWall);
                                    }
                                }
                            }
                            return new Tuple<WallType, bool>(null, conf.CreateWall);
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
