using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A framing configuration saved by name: the frame settings of a layer kind (studs, plates,
    /// noggings, ends, ...), the ranges that pick the opening and joined opening configurations by
    /// opening width, and the configuration whose opening configurations it shares. It is saved as
    /// "&lt;name&gt;.xml" in the framing configurations folder; its opening configurations are in
    /// the folder of the same name beside it.
    /// </summary>
    public class FrameConfigurationInfo : DefaultFrameInfo, IXmlConfigurationBase, IXmlConfigurationWithPersistance<FrameConfigurationInfo>
    {
        /// <summary>
        /// The configurations are kept in the framing configurations library folder rather than in
        /// the user's "configs" folder.
        /// </summary>
        public static bool USE_LIBRARY = true;

        public FrameConfigurationInfo()
        {
        }

        public FrameConfigurationInfo(string configurationName)
        {
            ConfigurationName = configurationName;
        }

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Whether every type of the configuration was found in the open project; worked out after
        /// loading, not saved.
        /// </summary>
        [XmlIgnore]
        public bool IsValid { get; set; }

        /// <summary>
        /// The configuration whose opening configurations this one uses; null for its own.
        /// </summary>
        public ConfigurationNameAndGuid CommonOpeningConfiguration { get; set; }

        public OpeningConfigurationRanges WindowOpeningsRanges { get; set; } = new OpeningConfigurationRanges();
        public OpeningConfigurationRanges DoorOpeningsRanges { get; set; } = new OpeningConfigurationRanges();
        public OpeningConfigurationRanges SystemOpeningsRanges { get; set; } = new OpeningConfigurationRanges();
        public OpeningConfigurationRanges WindowWindowJoinRanges { get; set; } = new OpeningConfigurationRanges();
        public OpeningConfigurationRanges DoorWindowJoinRanges { get; set; } = new OpeningConfigurationRanges();

        /// <summary>
        /// Reads a configuration file and brings it up to date: the former frame ends become
        /// custom joins, and custom joins linked to a configuration take it over. Null when the
        /// file is missing or is not a framing configuration.
        /// </summary>
        public static FrameConfigurationInfo Deserialize(string file)
        {
            FrameConfigurationInfo config = null;
            try
            {
                config = ApplicationData.DeserializeXmlFromPath(typeof(FrameConfigurationInfo), file, true) as FrameConfigurationInfo;
            }
            catch
            {
            }

            if (config != null)
            {
                config.OnDeserialized();
            }

            return config;
        }

        internal void OnDeserialized()
        {
            new MigrateFrameEndsAndTToCustomJoins().Migrate(this);
            CustomConnectionLinkToConfiguration.OnFrameConfigurationDeserialized(this);
        }

        /// <summary>
        /// Gives the configuration the material class of the current tool.
        /// </summary>
        public static void ReInitMaterialClass(FrameConfigurationInfo config)
        {
            if (config?.DefaultCommonFramingSettings != null)
            {
                config.DefaultCommonFramingSettings.MaterialClass = (int)GLOBAL_STATE.GetCurrentStructuralMaterialType();
            }
        }

        /// <summary>
        /// A copy of the configuration through its XML form: nothing is shared with this one.
        /// </summary>
        public FrameConfigurationInfo CloneXML()
        {
            var copy = (FrameConfigurationInfo)Serializer.DeserializeXml(Serializer.SerializeXml(this), typeof(FrameConfigurationInfo), false);
            copy.IsValid = IsValid;
            return copy;
        }

        /// <summary>
        /// Finds every type of the configuration's member blocks in the project (by id, else by
        /// name, else a type of the family) and tells whether all were found.
        /// </summary>
        public bool IsAllTypesValid(Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            bool valid;
            try
            {
                var checker = new TypesChecker(DefaultFrameInfoWPF.GetEmptyTypesFilter());
                var materialType = DefaultCommonFramingSettings?.GetStrMaterialType() ?? GLOBAL_STATE.GetCurrentStructuralMaterialType();
                valid = this.GetAllBlocks()
                    .Select(block => checker.IsAllLayeredTypesValid(block.Definition.Items, beamCache, materialType))
                    .ToList()
                    .All(x => x);
            }
            catch
            {
                valid = false;
            }

            IsValid = valid;
            return valid;
        }

        /// <summary>
        /// Writes the configuration to "&lt;name&gt;.xml" in the framing configurations folder (its
        /// own name when none is given).
        /// </summary>
        public bool Persist(string name = "")
        {
            try
            {
                var fileName = string.IsNullOrWhiteSpace(name) ? ConfigurationName : name;
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(true), fileName + ".xml"));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
