// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleSortGroupField, a sorting or grouping of a schedule by a field.
namespace Autodesk.Revit.DB
{
    public class ScheduleSortGroupField : APIObject
    {
        public ScheduleSortGroupField()
        {
        }

        public ScheduleSortGroupField(ScheduleFieldId fieldId)
        {
            FieldId = fieldId;
        }

        public ScheduleSortGroupField(ScheduleFieldId fieldId, ScheduleSortOrder sortOrder)
        {
            FieldId = fieldId;
            SortOrder = sortOrder;
        }

        public ScheduleFieldId FieldId { get; set; }

        public ScheduleSortOrder SortOrder { get; set; } = ScheduleSortOrder.Ascending;

        public bool ShowHeader { get; set; }
    }
}
