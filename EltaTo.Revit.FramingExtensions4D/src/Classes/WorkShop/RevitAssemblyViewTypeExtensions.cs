using System.ComponentModel;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static class RevitAssemblyViewTypeExtensions
    {
        /// <summary>
        /// The default name of a view of this kind: the text of its Description, else its name.
        /// </summary>
        public static string GetDescription(this RevitAssemblyViewType viewType)
        {
            var field = typeof(RevitAssemblyViewType).GetField(viewType.ToString());
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false)
                .OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? viewType.ToString();
        }

        /// <summary>
        /// True for the schedule kinds (schedule, part list, material take-off, single category).
        /// </summary>
        public static bool IsSchedule(this RevitAssemblyViewType viewType)
        {
            switch (viewType)
            {
                case RevitAssemblyViewType.Schedule:
                case RevitAssemblyViewType.SchedulePartList:
                case RevitAssemblyViewType.ScheduleMaterialakeoff:
                case RevitAssemblyViewType.SingleCategorySchedule:
                    return true;
                default:
                    return false;
            }
        }
    }
}
