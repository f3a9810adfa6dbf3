using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Migrate2013.Schedules
{
    /// <summary>
    /// A schedule sort or grouping with the field it sorts by, kept so that it can be set again on
    /// another schedule's field of the same parameter.
    /// </summary>
    public class ScheduleSortGroupFieldExtended
    {
        public ScheduleField Field { get; set; }

        public ScheduleSortGroupField SortField { get; set; }
    }
}
