// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleField, a field shown by a schedule.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ScheduleField : APIObject
    {
        internal ScheduleField(ScheduleFieldId fieldId, SchedulableField schedulableField, string name)
        {
            FieldId = fieldId;
            FieldType = schedulableField.FieldType;
            ParameterId = schedulableField.ParameterId;
            ColumnHeading = name;
            Name = name;
        }

        public ScheduleFieldId FieldId { get; }

        public ScheduleFieldType FieldType { get; }

        public ElementId ParameterId { get; }

        private string Name { get; }

        public string ColumnHeading { get; set; }

        public ScheduleFieldDisplayType DisplayType { get; set; } = ScheduleFieldDisplayType.Standard;

        public double GridColumnWidth { get; set; } = 1.0 / 12.0;

        public ScheduleHorizontalAlignment HorizontalAlignment { get; set; } = ScheduleHorizontalAlignment.Left;

        public bool IsHidden { get; set; }

        public bool TotalByAssemblyType { get; set; }

        public bool IsCalculatedField => FieldType == ScheduleFieldType.Formula || FieldType == ScheduleFieldType.Percentage;

        public bool CanTotal() => FieldType == ScheduleFieldType.Count || FieldType == ScheduleFieldType.Area || FieldType == ScheduleFieldType.Instance || FieldType == ScheduleFieldType.ElementType;

        public string GetName() => Name;

        /// <summary>
        /// Always empty here, even for a combined parameter field, while Revit returns the
        /// parameters the field combines.
        /// </summary>
        public IList<TableCellCombinedParameterData> GetCombinedParameters() => new List<TableCellCombinedParameterData>();
    }
}
