// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.WorksetId.
namespace Autodesk.Revit.DB
{
    public class WorksetId
    {
        public WorksetId(int id)
        {
            IntegerValue = id;
        }

        public static WorksetId InvalidWorksetId => new WorksetId(-1);

        public int IntegerValue { get; }

        public override bool Equals(object obj) => obj is WorksetId other && other.IntegerValue == IntegerValue;

        public override int GetHashCode() => IntegerValue;

        public override string ToString() => IntegerValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
