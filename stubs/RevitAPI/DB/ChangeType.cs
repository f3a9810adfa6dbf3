// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ChangeType, a kind of change an updater is triggered by.
namespace Autodesk.Revit.DB
{
    public class ChangeType : APIObject
    {
        internal ChangeType(string kind)
        {
            Kind = kind;
        }

        internal static ChangeType Any { get; } = new ChangeType("Any");

        internal static ChangeType ElementAddition { get; } = new ChangeType("ElementAddition");

        internal static ChangeType ElementDeletion { get; } = new ChangeType("ElementDeletion");

        internal static ChangeType Geometry { get; } = new ChangeType("Geometry");

        internal string Kind { get; }

        public override string ToString() => Kind;
    }
}
