// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleFilter, a filter of the rows of a schedule.
namespace Autodesk.Revit.DB
{
    public class ScheduleFilter : APIObject
    {
        public ScheduleFilter()
        {
        }

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType)
        {
            FieldId = fieldId;
            FilterType = filterType;
        }

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, string value)
            : this(fieldId, filterType)
        {
            Value = value;
        }

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, double value)
            : this(fieldId, filterType)
        {
            Value = value;
        }

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, int value)
            : this(fieldId, filterType)
        {
            Value = value;
        }

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, ElementId value)
            : this(fieldId, filterType)
        {
            Value = value;
        }

        public ScheduleFieldId FieldId { get; set; }

        public ScheduleFilterType FilterType { get; set; }

        /// <summary>The value compared with.</summary>
        internal object Value { get; private set; }

        public string GetStringValue() => Value as string;
    }
}
