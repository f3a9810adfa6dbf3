// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.InternalDefinition, the definition of a built-in or project parameter.
namespace Autodesk.Revit.DB
{
    public class InternalDefinition : Definition
    {
        public InternalDefinition(BuiltInParameter builtInParameter)
            : base(LabelUtils.GetLabelFor(builtInParameter), BuiltInParameters.SpecOf(builtInParameter))
        {
            BuiltInParameter = builtInParameter;
        }

        public InternalDefinition(string name, ForgeTypeId dataType)
            : base(name, dataType)
        {
            BuiltInParameter = BuiltInParameter.INVALID;
        }

        public BuiltInParameter BuiltInParameter { get; }

        public ElementId Id => BuiltInParameter != BuiltInParameter.INVALID ? new ElementId(BuiltInParameter) : new ElementId(System.Math.Abs(Name.GetHashCode() % 1000000) + 1000000);

        public bool Visible { get; set; } = true;
    }
}
