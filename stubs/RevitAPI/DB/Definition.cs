// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Definition, the name and group of a parameter.
namespace Autodesk.Revit.DB
{
    public abstract class Definition : APIObject
    {
        protected Definition(string name, ForgeTypeId groupTypeId)
        {
            Name = name;
            GroupTypeId = groupTypeId ?? new ForgeTypeId();
        }

        public string Name { get; }

        private ForgeTypeId GroupTypeId { get; }

        public ForgeTypeId GetGroupTypeId() => GroupTypeId;
    }
}
