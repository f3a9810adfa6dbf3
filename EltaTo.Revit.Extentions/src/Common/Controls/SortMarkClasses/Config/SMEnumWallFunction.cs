/*
 * Builds sort-mark tables for Revit's WallFunction enum by walking its members instead of listing
 * them. Each member's integer value keys its full name and a one-letter mark taken from the first
 * character of that name; for example, a member named Exterior gives "E". The two mark tables
 * start out identical: one is exposed as the base Marks and the other as MarksNonBearing, so each
 * can be reassigned on its own.
 */
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    [Serializable]
    public class SMEnumWallFunction : SMEnum
    {
        SerializableDictionary<int, string> _marksBearing;
        SerializableDictionary<int, string> _marksNonBearing;
        SerializableDictionary<int, string> _names;

        public SMEnumWallFunction()
        {
            _marksBearing = new();
            // Enum.GetValues yields boxed enum values, and the (int) cast unboxes each one to its
            // underlying integer key.
            foreach (var value in System.Enum.GetValues(typeof(WallFunction)))
            {
                _marksBearing[(int)value] = System.Enum.GetName(typeof(WallFunction), value)?.Substring(0, 1);
            }

            _marksNonBearing = new();
            foreach (var value in System.Enum.GetValues(typeof(WallFunction)))
            {
                _marksNonBearing[(int)value] = System.Enum.GetName(typeof(WallFunction), value)?.Substring(0, 1);
            }

            _names = new();
            foreach (var value in System.Enum.GetValues(typeof(WallFunction)))
            {
                _names[(int)value] = System.Enum.GetName(typeof(WallFunction), value);
            }
        }

        public override SerializableDictionary<int, string> Marks
        {
            get { return _marksBearing; }
            set { _marksBearing = value; }
        }

        public SerializableDictionary<int, string> MarksNonBearing
        {
            get { return _marksNonBearing; }
            set { _marksNonBearing = value; }
        }

        public override SerializableDictionary<int, string> Names
        {
            get { return _names; }
        }
    }
}
