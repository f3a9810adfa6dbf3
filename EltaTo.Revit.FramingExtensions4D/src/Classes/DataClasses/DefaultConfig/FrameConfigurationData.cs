using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Utilities.SerializationUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Which opening configurations are meant: those of a framing configuration (by GUID and
    /// name, the name giving their folder), of its kind, for walls of one bearing kind, of one kind
    /// of opening, and of one kind of joined opening (Invalid for single openings).
    /// </summary>
    public class FrameConfigurationData
    {
        public FrameConfigurationData()
        {
        }

        public FrameConfigurationData(string configurationGUID, string configurationName, ConfigurationType ct,
            BearingType bearingType, WallOpeningType openingType, OpeningOpeningJoinType openingToOpeningJoinType)
        {
            ConfigurationGUID = configurationGUID;
            ConfigurationName = configurationName;
            CT = ct;
            BearingTypeOf = bearingType;
            OpeningType = openingType;
            OpeningToOpeningJoinType = openingToOpeningJoinType;
        }

        public string ConfigurationGUID { get; set; }

        public string ConfigurationName { get; set; }

        public ConfigurationType CT { get; set; }

        public BearingType BearingTypeOf { get; set; }

        public WallOpeningType OpeningType { get; set; }

        public OpeningOpeningJoinType OpeningToOpeningJoinType { get; set; }

        /// <summary>
        /// A copy through the XML form: nothing is shared with this one.
        /// </summary>
        public FrameConfigurationData CloneXML()
        {
            return (FrameConfigurationData)Serializer.DeserializeXml(Serializer.SerializeXml(this), typeof(FrameConfigurationData), false);
        }
    }
}
