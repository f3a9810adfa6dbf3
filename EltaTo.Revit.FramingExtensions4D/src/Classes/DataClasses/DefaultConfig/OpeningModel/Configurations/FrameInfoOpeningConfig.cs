using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    /// <summary>
    /// An opening configuration saved by name: the frame settings of a door, window or other
    /// opening, for walls of one bearing type, of one framing configuration. The configurations of
    /// a framing configuration are saved as "&lt;name&gt;.xml" in
    /// "&lt;framing configuration&gt;\&lt;bearing type&gt;\Openings" beside it.
    /// </summary>
    public class FrameInfoOpeningConfig : DefaultOpeningFrameInfo, IXmlConfigurationBaseWithConfigurationData<FrameInfoOpeningConfig>
    {
        public const string OpeningsFolderName = "Openings";

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";

        public bool IsPedefinedConfig { get; set; }

        [XmlIgnore]
        public bool IsValid { get; set; }

        /// <summary>
        /// Made by the parameterless constructor to stand in for a missing configuration; not
        /// saved.
        /// </summary>
        [XmlIgnore]
        public bool IsEmptyAndInitalizedFromDefaultConstructor { get; set; }

        public WallOpeningType OpeningType { get; set; }

        public BearingType FrameHostBearingType { get; set; }

        public ConfigurationType CT { get; set; }

        public StructuralMaterialType MeterialType { get; set; } = StructuralMaterialType.Wood;

        /// <summary>
        /// The folder of the opening configurations of a framing configuration for one bearing type;
        /// made unless it is only read.
        /// </summary>
        public static string GetPath(FrameConfigurationData confData, bool readMode = false)
        {
            var path = Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(), confData.ConfigurationName,
                confData.BearingTypeOf.ToString(), OpeningsFolderName);
            if (!readMode && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        public string GetFullPath(FrameConfigurationData confData)
        {
            return Path.Combine(GetPath(confData, true), ConfigurationName + ".xml");
        }

        /// <summary>
        /// Reads the opening configuration of that name of a framing configuration, brought up to
        /// date; null when there is none.
        /// </summary>
        public static FrameInfoOpeningConfig Get(FrameConfigurationData confData, string name)
        {
            FrameInfoOpeningConfig config = null;
            try
            {
                config = ApplicationData.DeserializeXmlFromPath(typeof(FrameInfoOpeningConfig),
                    Path.Combine(GetPath(confData, true), name + ".xml"), true) as FrameInfoOpeningConfig;
            }
            catch
            {
            }

            config?.OnDeserialized(null);
            return config;
        }

        /// <summary>
        /// Brings a configuration read from a file up to date: the former headers, sills and
        /// cripples become custom joins (cripples of the stud block's types when one is given), and
        /// custom joins linked to a configuration take it over.
        /// </summary>
        internal void OnDeserialized(CustomConnectionBase studBlock)
        {
            MigrateOldOpeningHeadersSillsToCustomJoins.Migrate(this);
            MigrateTopBottomCripplesToCustomJoins.Migrate(this, studBlock);
            CustomConnectionLinkToConfiguration.OnOpeningConfigurationDeserialized(this);
        }

        /// <summary>
        /// Writes the configuration into the folder of the framing configuration, under the given
        /// name or its own. Returns the configuration written, or, when a copy is asked for, a copy
        /// of it read back from the file.
        /// </summary>
        public FrameInfoOpeningConfig Persist(FrameConfigurationData confData, string name = "", bool returnCopy = false)
        {
            try
            {
                var fileName = Path.Combine(GetPath(confData), (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml");
                ApplicationData.SerializeXmlWithPath(this, fileName);
                if (returnCopy)
                {
                    return (FrameInfoOpeningConfig)Serializer.DeserializeXml(typeof(FrameInfoOpeningConfig), fileName);
                }

                return this;
            }
            catch
            {
                return null;
            }
        }
    }
}
