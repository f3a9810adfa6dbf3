using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Migrate2013.Schedules
{
    /// <summary>
    /// A schedule filter with the field it filters on, kept so that the filter can be set again on
    /// another schedule's field of the same parameter.
    /// </summary>
    public class ScheduleFieldExtended
    {
        public ScheduleField Field { get; set; }

        public ScheduleFilter Filter { get; set; }
    }
}
