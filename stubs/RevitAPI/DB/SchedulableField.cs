// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SchedulableField, a field a schedule can show.
namespace Autodesk.Revit.DB
{
    public class SchedulableField : APIObject
    {
        public SchedulableField()
            : this(ScheduleFieldType.Instance, ElementId.InvalidElementId)
        {
        }

        public SchedulableField(ScheduleFieldType fieldType)
            : this(fieldType, ElementId.InvalidElementId)
        {
        }

        public SchedulableField(ScheduleFieldType fieldType, ElementId parameterId)
        {
            FieldType = fieldType;
            ParameterId = parameterId;
        }

        public ScheduleFieldType FieldType { get; set; }

        public ElementId ParameterId { get; set; }

        /// <summary>
        /// Parameters that are not built in are named by their id text here, where Revit gives the
        /// parameter's own name.
        /// </summary>
        public string GetName(Document document) =>
            FieldType == ScheduleFieldType.Count ? "Count"
            : ParameterId.Value < -1 ? LabelUtils.GetLabelFor((BuiltInParameter)ParameterId.Value) : ParameterId.ToString();

        public override bool Equals(object obj) => obj is SchedulableField other && other.FieldType == FieldType && other.ParameterId == ParameterId;

        public override int GetHashCode() => FieldType.GetHashCode() ^ ParameterId.GetHashCode();
    }
}
