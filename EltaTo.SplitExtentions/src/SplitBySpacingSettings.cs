/*
 * Holds a named spacing configuration implementing IXmlConfiguration: spacing, maximum spacing,
 * offset and a layout choice, along with an identifier, a name and a predefined flag.
 */
using EltaTo.Repository.Configuration;
using EltaTo.SplitExtentions.Enums;

namespace EltaTo.SplitExtentions
{
    public class SplitBySpacingSettings : IXmlConfiguration
    {
        public string GUID { get; set; }

        public string ConfigurationName { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public double Spacing { get; set; }

        public double MaxSpacing { get; set; }

        public double Offset {  get; set; }

        public SpacingType Layout { get; set; }
    }
}
