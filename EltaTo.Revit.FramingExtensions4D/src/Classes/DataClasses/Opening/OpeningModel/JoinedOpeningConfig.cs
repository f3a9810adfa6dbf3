using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    /// <summary>
    /// A joined opening configuration saved by name: the opening frame settings of two openings
    /// side by side (a window and a window, a door and a window) where they are framed together,
    /// for walls of one bearing type, of one framing configuration. The configurations of a framing configuration are saved as
    /// "&lt;name&gt;.xml" in "&lt;framing configuration&gt;\&lt;bearing type&gt;\&lt;join type&gt;".
    /// </summary>
    public class JoinedOpeningConfig : DefaultOpeningFrameInfo, IXmlConfigurationBaseWithConfigurationData<JoinedOpeningConfig>
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";

        public bool IsPedefinedConfig { get; set; }

        [XmlIgnore]
        public bool IsValid { get; set; }

        public OpeningOpeningJoinType JoinType { get; set; }

        public StructuralMaterialType MeterialType { get; set; } = StructuralMaterialType.Wood;

        /// <summary>
        /// The folder of the joined opening configurations of a framing configuration for one
        /// bearing type and join type; made unless it is only read.
        /// </summary>
        public static string GetPath(FrameConfigurationData confData, bool readMode = false)
        {
            var path = Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(), confData.ConfigurationName,
                confData.BearingTypeOf.ToString(), confData.OpeningToOpeningJoinType.ToString());
            if (!readMode && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// Custom joins linked to a configuration take it over.
        /// </summary>
        internal void OnDeserialized()
        {
            CustomConnectionLinkToConfiguration.OnJoinedOpeningConfigurationDeserialized(this);
        }

        /// <summary>
        /// When a framing configuration has no joined opening configuration of the join type yet,
        /// saves one, named after the join type, and returns it; else null.
        /// </summary>
        public static JoinedOpeningConfig InitAndPersistWhenEmpty(FrameConfigurationInfo framingConfig, FrameConfigurationData confData,
            StructuralMaterialType mt)
        {
            if (framingConfig == null || JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, mt, null).Any())
            {
                return null;
            }

            var config = new JoinedOpeningConfig
            {
                ConfigurationName = confData.OpeningToOpeningJoinType.ToString(),
                JoinType = confData.OpeningToOpeningJoinType,
                MeterialType = mt
            };
            return config.Persist(confData);
        }

        /// <summary>
        /// Writes the configuration into the folder of the framing configuration, under the given
        /// name or its own. Returns the configuration written, or, when a copy is asked for, a copy
        /// of it read back from the file.
        /// </summary>
        public JoinedOpeningConfig Persist(FrameConfigurationData confData, string name = "", bool returnCopy = false)
        {
            try
            {
                var fileName = Path.Combine(GetPath(confData), (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml");
                ApplicationData.SerializeXmlWithPath(this, fileName);
                if (returnCopy)
                {
                    return (JoinedOpeningConfig)Serializer.DeserializeXml(typeof(JoinedOpeningConfig), fileName);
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
