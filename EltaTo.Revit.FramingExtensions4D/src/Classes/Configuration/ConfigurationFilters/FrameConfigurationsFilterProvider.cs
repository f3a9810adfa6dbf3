using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
    /// <summary>
    /// Reads the configurations filter the user saved (a default one when there is none) and keeps
    /// the last one read.
    /// </summary>
    public static class FrameConfigurationsFilterProvider
    {
        public const string FileName = "FrameConfigurationsFilter.xml";

        private static FrameConfigurationsFilter _cached;

        public static FrameConfigurationsFilter Load()
        {
            FrameConfigurationsFilter filter = null;
            try
            {
                filter = ApplicationData.DeserializeXml(typeof(FrameConfigurationsFilter), FileName) as FrameConfigurationsFilter;
            }
            catch
            {
            }

            _cached = filter ?? FrameConfigurationsFilter.CreateDefault();
            return _cached;
        }

        /// <summary>
        /// The filter read last, or null when none was read yet.
        /// </summary>
        public static FrameConfigurationsFilter GetCached()
        {
            return _cached;
        }
    }
}
