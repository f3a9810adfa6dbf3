using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.ElementUtils;


namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData {

    public class AssemblyInfo {
        public DateTime ConfigurationTypeDate = new DateTime(2000, 1, 1);

        public DateTime DateOfCreation = new DateTime(2000, 1, 1);

        private string _configurationName = null;
        private string _configurtaionGUID = null;
        private string _assemblyName = "-";

        public AssemblyInfo() { }

        public AssemblyInfo(DateTime dateOfCreation, DateTime dateOfConfigurationType, string configurationName, string configurationGUID) {
            ConfigurationTypeDate = dateOfConfigurationType;
            DateOfCreation = dateOfCreation;
            ConfigurationName = configurationName;
            ConfigurationGUID = configurationGUID;
        }


        public AssemblyInfo(DateTime dateOfCreation, string configurationGUID, DefaultWorkShopmanager config) :
            this(dateOfCreation, config.Date, config.ConfigurationName, configurationGUID) {
        }



        public string ConfigurationName {
            get { return _configurationName; }
            set { _configurationName = value; }
        }
        public string ConfigurationGUID {
            get { return _configurtaionGUID; }
            set { _configurtaionGUID = value; }
        }

        public string AssemblyName {
            get { return _assemblyName; }
            set { _assemblyName = value; }
        }


        public void Persist(AssemblyInstance assembly) {
            this.AssemblyName = assembly.AssemblyTypeName;
            Persist(assembly, this, AssemblyPersistance.FieldName);
        }




        #region Static methods


        public static void Persist(Element element, object obj, string fieldName) {
            try {
                Schema schema = AssemblyPersistance.GetOrCreateSchema();
                if(schema != null) {
                    Entity entity = new Entity(schema);
                    Entity ent = element.GetEntity(schema);
                    IDictionary<string, string> dict = new Dictionary<string, string>();
                    Field fldFiler = schema.GetField(AssemblyPersistance.FieldName);

                    if(ent.IsValid()) {
                        entity = ent;
                        dict = entity.Get<IDictionary<string, string>>(fldFiler);
                    }

                    if(dict.ContainsKey(fieldName)) {
                        dict[fieldName] = Revit.Extentions.Utilities.Serializer.SerializeXml(obj);
                    } else dict.Add(fieldName, Revit.Extentions.Utilities.Serializer.SerializeXml(obj));

                    entity.Set<IDictionary<string, string>>(fldFiler, dict);

                    element.SetEntity(entity);
                }
            }
            catch { }
        }

        public static void PersistAsOriginal(Element element, AssemblyViewInstanceConfig originalConfig) {
            PersistConfiguration(element, originalConfig, false);
        }
        public static void PersistAsInstance(Element element, AssemblyViewInstanceConfig originalConfig) {
            PersistConfiguration(element, originalConfig, true);
        }


        public static AssemblyInfo Get(Element assembly) {
            var info = Get<AssemblyInfo>(assembly, AssemblyPersistance.FieldName);
            if(info != null) return info;
            return new AssemblyInfo();
        }

        public static T Get<T>(Element element, string fieldName) where T : class {
            T info = null;

            try {
                if(element != null) {
                    Schema schema = AssemblyPersistance.GetSchema();

                    if(schema != null) {
                        Entity entity = element.GetEntity(schema);

                        if(entity != null && entity.IsValid()) {
                            IDictionary<string, string> dict = entity.Get<IDictionary<string, string>>(AssemblyPersistance.FieldName);

                            try {
                                if(dict != null && dict.ContainsKey(fieldName)) {
                                    info = EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(dict[fieldName], typeof(T), true) as T;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
            return info;
        }

        public static AssemblyViewInstanceConfig GetInstanceConfiguration(Element element) {
            var conf = Get<AssemblyViewInstanceConfig>(element, AssemblyPersistance.ConfigurationFieldName);

            if(conf == null || !conf.IsInstanceConfiguration) return null;
            return conf;
        }

        public static IDictionary<string, string> GetAssemblyEntityValues(Element element) {
            IDictionary<string, string> dict = null;

            try {
                if(element != null) {
                    Schema schema = AssemblyPersistance.GetSchema();

                    if(schema != null) {
                        Entity entity = element.GetEntity(schema);

                        if(entity != null && entity.IsValid()) {
                            return entity.Get<IDictionary<string, string>>(AssemblyPersistance.FieldName);
                        }
                    }
                }
            }
            catch { }
            return dict;
        }

        public static AssemblyViewInstanceConfig GetOrCreateInstanceConfiguration(AssemblyInstance assembly) {
            var conf = Get<AssemblyViewInstanceConfig>(assembly, AssemblyPersistance.ConfigurationFieldName);

            if(conf == null) {
                conf = new AssemblyViewInstanceConfigFactory().CreateInstanceConfiguration(assembly);
                if(conf == null) return null;
            }

            conf.IsInstanceConfiguration = true;
            conf.Element = assembly;

            return conf;
        }

        /// <summary>
        /// Removes the info from the element
        /// </summary>
        /// <param name="elements"></param>
        public static void DeleteField(IEnumerable<Element> elements, string fieldName) {
            foreach(var element in elements) DeleteField(element, fieldName);
        }


        public static void DeleteField(Element element, string fieldName) {
            try {
                if(element != null) {
                    Schema schema = AssemblyPersistance.GetSchema();

                    if(schema != null) {
                        Entity entity = element.GetEntity(schema);

                        if(entity != null && entity.IsValid()) {
                            IDictionary<string, string> dict = entity.Get<IDictionary<string, string>>(AssemblyPersistance.FieldName);

                            if(dict != null && dict.ContainsKey(fieldName)) {
                                dict.Remove(fieldName);
                                Field fldFiler = schema.GetField(AssemblyPersistance.FieldName);
                                entity.Set<IDictionary<string, string>>(fldFiler, dict);
                                element.SetEntity(entity);
                            }
                        }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Checks if the assemblyinfo has memory and stored data in it.
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static bool HasExtendedData(Element assembly) {
            try {
                if(assembly != null) {
                    Schema schema = AssemblyPersistance.GetSchema();

                    if(schema != null) {
                        Entity entity = assembly.GetEntity(schema);

                        if(entity != null && entity.IsValid()) {
                            return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        public static bool HasInstanceConfiguration(Element element) {
            return GetInstanceConfiguration(element) != null;
        }


        private static void PersistConfiguration(Element element, AssemblyViewInstanceConfig originalConfig, bool isInstance) {
            var originalBoolValue = originalConfig.IsInstanceConfiguration;
            originalConfig.IsInstanceConfiguration = isInstance;
            AssemblyInfo.Persist(element, originalConfig, AssemblyPersistance.ConfigurationFieldName);
            originalConfig.IsInstanceConfiguration = originalBoolValue;
        }


        public static DefaultWorkShopmanager GetAssemblyConfiguration(AssemblyInstance assembly) {
            DefaultWorkShopmanager mConfig = null;
            try {
                
                var instanceConfig = GetInstanceConfiguration(assembly);
                if(instanceConfig != null)
                    return instanceConfig.Configuration;


                var info = AssemblyInfo.Get(assembly);
                if(!string.IsNullOrWhiteSpace(info.ConfigurationName))
                    return AssemblyViewConfigRepository.GetConfigByName(assembly.Document, info.ConfigurationName);
            }
            catch { }
            return mConfig;
        }


        /// <summary>
        /// It sets the shared parameters in each of the elements in the group connected to an assembly instance
        /// </summary>
        /// <param name="elements"></param>
        public static void SetSharedParameterValues(List<Element> elements, DefaultWorkShopmanager dConfig, DateTime timeCreatedUpdated) {
            try {
                foreach(var e in elements) {
                    ParameterUtilsAc.SetParameterValue(e, GLOBAL_SETTINGS.ASSEMBLY_CREATED, timeCreatedUpdated.ToString());
                    ParameterUtilsAc.SetParameterValue(e, GLOBAL_SETTINGS.SDC, dConfig.ConfigurationName);
                }
            }
            catch { }
        }

        public static void ResetSharedParameters(Element mainElement) {
            ParameterUtilsAc.SetParameterValue(mainElement, GLOBAL_SETTINGS.ASSEMBLY_CREATED, "");
            ParameterUtilsAc.SetParameterValue(mainElement, GLOBAL_SETTINGS.SDC, "");
        }
        #endregion



    }

    public static class AssemblyPersistance {
        // Identifiers for our Schema Builder
        private static Guid _schemaGuid = new Guid("0C881CE1-1CD3-4ACE-B67D-F0203F4CD53E");
        private const string _schemaName = "tools4Revit_SmartAssembliesInfo";
        private const string _documentation = "Schema for Smart Assemblies tool information.";
        private const string _fieldName = "Info";
        private const string _configurationFieldName = "Configuration";

        public static string FieldName { get { return _fieldName; } }

        public static string ConfigurationFieldName { get { return _configurationFieldName; } }


        /// <summary>
        ///     This method creates the schema
        /// </summary>
        /// <returns></returns>
        private static Schema CreateSchema() {
            SchemaBuilder builder = new SchemaBuilder(_schemaGuid);

            // Set "Access Level" for Schema
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.SetVendorId("NORSATIA");
            builder.SetSchemaName(_schemaName);
            builder.SetDocumentation(_documentation);

            builder.AddMapField(_fieldName, typeof(string), typeof(string)).SetDocumentation(_documentation);

            return builder.Finish();
        }


        /// <summary>
        ///     This method returns the schema belonging to this add-in
        /// </summary>
        /// <returns></returns>
        public static Schema GetSchema() {
            try {
                return Schema.Lookup(_schemaGuid);
            }
            catch(Exception) { }
            return null;
        }


        public static Schema GetOrCreateSchema() {
            try {
                var schema = Schema.Lookup(_schemaGuid);
                if(schema == null) schema = CreateSchema();
                return schema;
            }
            catch(Exception) { }
            return null;
        }
    }
}
