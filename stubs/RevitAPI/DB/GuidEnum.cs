// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.GuidEnum, an identifier given by a GUID.
using System;

namespace Autodesk.Revit.DB
{
    public class GuidEnum : APIObject
    {
        public GuidEnum(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public override bool Equals(object obj) => obj is GuidEnum other && other.Guid == Guid;

        public override int GetHashCode() => Guid.GetHashCode();

        public static bool operator ==(GuidEnum first, GuidEnum second) => first is null ? second is null : first.Equals(second);

        public static bool operator !=(GuidEnum first, GuidEnum second) => !(first == second);
    }
}
