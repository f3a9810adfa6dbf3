using EltaTo.CommonControls.Filtering.Implementations.Persistance;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The view models of all tabs of the configuration window, made from one frame configuration.
    /// </summary>
    public class DefaultFrameInfoWPF
    {
        /// <summary>
        /// A types filter that lets every type through, for a configuration bound without one.
        /// </summary>
        public static TypesFilter GetEmptyTypesFilter()
        {
            return new TypesFilter();
        }
    }
}
