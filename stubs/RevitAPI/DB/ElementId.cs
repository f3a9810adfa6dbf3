// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementId, the id of an element in a document.
using System;

namespace Autodesk.Revit.DB
{
    public class ElementId : IComparable<ElementId>, IEquatable<ElementId>
    {
        public ElementId(int id)
        {
            Value = id;
        }

        public ElementId(long id)
        {
            Value = id;
        }

        public ElementId(BuiltInCategory category)
        {
            Value = (long)category;
        }

        public ElementId(BuiltInParameter parameter)
        {
            Value = (long)parameter;
        }

        public static ElementId InvalidElementId => new ElementId(-1);

        public long Value { get; }

        public int IntegerValue => (int)Value;

        public static bool operator ==(ElementId left, ElementId right) =>
            ReferenceEquals(left, right) || (!(left is null) && !(right is null) && left.Value == right.Value);

        public static bool operator !=(ElementId left, ElementId right) => !(left == right);

        public static bool operator <(ElementId left, ElementId right) => left.Value < right.Value;

        public static bool operator >(ElementId left, ElementId right) => left.Value > right.Value;

        public int Compare(ElementId id) => CompareTo(id);

        public int CompareTo(ElementId other) => other is null ? 1 : Value.CompareTo(other.Value);

        public bool Equals(ElementId other) => !(other is null) && Value == other.Value;

        public override bool Equals(object obj) => obj is ElementId other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
