// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.InternalDefinition, the definition of a built-in or project parameter.
namespace Autodesk.Revit.DB
{
    public class InternalDefinition : Definition
    {
        public InternalDefinition(string name, BuiltInParameter builtInParameter = BuiltInParameter.INVALID, ForgeTypeId groupTypeId = null)
            : base(name, groupTypeId)
        {
            BuiltInParameter = builtInParameter;
        }

        /// <summary>
        /// INVALID for a parameter that is not built in.
        /// </summary>
        public BuiltInParameter BuiltInParameter { get; }
    }
}
