using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.Migrate2013.Schedules
{
    /// <summary>
    /// Reads a schedule's fields and copies the look of one field onto another.
    /// </summary>
    public static class ScheduleUtils
    {
        /// <summary>
        /// The schedule's field of the same type and parameter as the schedulable field, or null
        /// when the schedule does not show it.
        /// </summary>
        public static ScheduleField GetExistingScheduleField(this ViewSchedule schedule, SchedulableField schedulableField)
        {
            foreach (ScheduleField field in schedule.GetExistingScheduleFields())
            {
                if (field.FieldType == schedulableField.FieldType && field.ParameterId == schedulableField.ParameterId)
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>
        /// The schedule's fields in their column order.
        /// </summary>
        public static List<ScheduleField> GetExistingScheduleFields(this ViewSchedule schedule)
        {
            List<ScheduleField> fields = new List<ScheduleField>();
            for (int i = 0; i < schedule.Definition.GetFieldCount(); i++)
            {
                fields.Add(schedule.Definition.GetField(i));
            }
            return fields;
        }

        /// <summary>
        /// Copies heading, width, alignment, visibility and display type of the source field onto
        /// the target. Nothing is copied when either field is null.
        /// </summary>
        public static void CopyScheduleFieldInfo(ref ScheduleField target, ScheduleField source)
        {
            if (target is null || source is null)
            {
                return;
            }
            target.ColumnHeading = source.ColumnHeading;
            target.GridColumnWidth = source.GridColumnWidth;
            target.HorizontalAlignment = source.HorizontalAlignment;
            target.IsHidden = source.IsHidden;
            target.DisplayType = source.DisplayType;
        }
    }
}
