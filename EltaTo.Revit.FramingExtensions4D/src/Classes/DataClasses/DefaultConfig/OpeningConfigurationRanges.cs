namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The ranges of opening widths of a framing configuration that pick the opening (or joined
    /// opening) configuration of one kind, kept apart for bearing and non-bearing walls. A new one
    /// starts with one range on each side.
    /// </summary>
    public class OpeningConfigurationRanges
    {
        public ConfigurationRanges BearingWalls { get; set; } = new ConfigurationRanges(true) { BearingType = BearingType.Bearing };

        public ConfigurationRanges NonBearingWalls { get; set; } = new ConfigurationRanges(true) { BearingType = BearingType.NonBearing };
    }
}
