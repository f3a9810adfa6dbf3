// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ParameterValueProvider, reads one parameter of an element for a rule.
namespace Autodesk.Revit.DB
{
    public class ParameterValueProvider : APIObject
    {
        public ParameterValueProvider(ElementId parameter)
        {
            Parameter = parameter;
        }

        public ElementId Parameter { get; set; }

        /// <summary>The parameter of the element this provider reads, or null.</summary>
        internal Parameter ParameterOf(Element element)
        {
            if (Parameter.Value < -1)
                return element.get_Parameter((BuiltInParameter)Parameter.Value);
            foreach (Parameter parameter in element.Parameters)
                if (parameter.Id == Parameter)
                    return parameter;
            return null;
        }
    }
}
