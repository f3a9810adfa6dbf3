// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ForgeTypeId, a string identifier of a spec, unit or group.
using System;

namespace Autodesk.Revit.DB
{
    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId()
        {
            TypeId = string.Empty;
        }

        public ForgeTypeId(string typeId)
        {
            TypeId = typeId ?? string.Empty;
        }

        public string TypeId { get; set; }

        public bool Empty() => string.IsNullOrEmpty(TypeId);

        public bool Equals(ForgeTypeId other) => !(other is null) && TypeId == other.TypeId;

        public override bool Equals(object obj) => obj is ForgeTypeId other && Equals(other);

        public override int GetHashCode() => TypeId.GetHashCode();

        public static bool operator ==(ForgeTypeId left, ForgeTypeId right) =>
            ReferenceEquals(left, right) || (!(left is null) && left.Equals(right));

        public static bool operator !=(ForgeTypeId left, ForgeTypeId right) => !(left == right);
    }
}
