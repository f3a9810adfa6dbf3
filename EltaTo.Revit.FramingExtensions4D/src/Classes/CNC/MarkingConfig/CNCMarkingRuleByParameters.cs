using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// How a frame (the host of the members) is marked: its mark is put together from the
    /// parameters of the host.
    /// </summary>
    public class CNCMarkingRuleByParameters : CNCMarkingRule
    {
        /// <summary>
        /// A frame is marked with the sort mark of its host.
        /// </summary>
        public static CNCMarkingRuleByParameters CreateDefaultFrameNamigConfiguration()
        {
            return CreateDefault<CNCMarkingRuleByParameters>(new FmHostSortMarkNI());
        }
    }
}
