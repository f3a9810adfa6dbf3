/*
 * Hands out one filter view model per process, loaded from the provider on the first Get and
 * returned unchanged by every later call.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
    /// <summary>
    /// The configurations filter of the session, read once.
    /// </summary>
    public class FrameConfigurationsFilterVm
    {
        private static FrameConfigurationsFilterVm _current;

        public FrameConfigurationsFilter Model { get; }

        private FrameConfigurationsFilterVm(FrameConfigurationsFilter model)
        {
            Model = model;
        }

        public static FrameConfigurationsFilterVm Get()
        {
            // The load runs only while no instance is held, so later changes in the provider's
            // source are not read back here.
            _current ??= new FrameConfigurationsFilterVm(FrameConfigurationsFilterProvider.Load());
            return _current;
        }
    }
}
