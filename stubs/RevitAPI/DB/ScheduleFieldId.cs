// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleFieldId, the id of a field in a schedule.
namespace Autodesk.Revit.DB
{
    public class ScheduleFieldId : APIObject
    {
        public ScheduleFieldId(int id)
        {
            IntegerValue = id;
        }

        public int IntegerValue { get; }

        public override bool Equals(object obj) => obj is ScheduleFieldId other && other.IntegerValue == IntegerValue;

        public override int GetHashCode() => IntegerValue;
    }
}
