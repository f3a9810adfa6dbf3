// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Definition, the name and data type of a parameter.
namespace Autodesk.Revit.DB
{
    public abstract class Definition : APIObject
    {
        protected Definition(string name, ForgeTypeId dataType)
        {
            Name = name;
            DataType = dataType ?? new ForgeTypeId();
        }

        public string Name { get; }

        /// <summary>The spec of the value (length, angle, text, ...).</summary>
        public ForgeTypeId DataType { get; set; }

        public ForgeTypeId GroupTypeId { get; set; } = new ForgeTypeId();

        public ForgeTypeId GetDataType() => DataType;

        public ForgeTypeId GetGroupTypeId() => GroupTypeId;
    }
}
