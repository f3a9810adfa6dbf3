// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ForgeTypeId, a versioned identifier of a spec, unit or group.
using System;

namespace Autodesk.Revit.DB
{
    public class ForgeTypeId : APIObject, IEquatable<ForgeTypeId>
    {
        public ForgeTypeId()
            : this(string.Empty)
        {
        }

        public ForgeTypeId(string typeId)
        {
            TypeId = typeId ?? string.Empty;
        }

        public string TypeId { get; set; }

        public bool Empty() => string.IsNullOrEmpty(TypeId);

        public static bool operator ==(ForgeTypeId left, ForgeTypeId right) =>
            ReferenceEquals(left, right) || (!(left is null) && left.Equals(right));

        public static bool operator !=(ForgeTypeId left, ForgeTypeId right) => !(left == right);

        public bool Equals(ForgeTypeId other) => !(other is null) && TypeId == other.TypeId;

        public override bool Equals(object obj) => obj is ForgeTypeId other && Equals(other);

        public override int GetHashCode() => TypeId.GetHashCode();

        public override string ToString() => TypeId;

        private static string Unversioned(string typeId)
        {
            int dash = typeId.LastIndexOf('-');
            return dash > 0 ? typeId.Substring(0, dash) : typeId;
        }
    }
}
