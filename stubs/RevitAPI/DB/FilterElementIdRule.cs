// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FilterElementIdRule, compares an id-valued parameter with an id.
namespace Autodesk.Revit.DB
{
    public class FilterElementIdRule : FilterRule
    {
        private readonly ParameterValueProvider _provider;
        private readonly FilterNumericRuleEvaluator _evaluator;

        public FilterElementIdRule(ParameterValueProvider valueProvider, FilterNumericRuleEvaluator evaluator, ElementId ruleValue)
        {
            _provider = valueProvider;
            _evaluator = evaluator;
            RuleValue = ruleValue;
        }

        public ElementId RuleValue { get; set; }

        public override bool ElementPasses(Element element)
        {
            Parameter parameter = _provider.ParameterOf(element);
            ElementId value = parameter?.AsElementId();
            if (value == null || value == ElementId.InvalidElementId && parameter.StorageType != StorageType.ElementId)
            {
                // Category ids are read from the element's category when the parameter holds none.
                if (_provider.Parameter.Value == (long)BuiltInParameter.ELEM_CATEGORY_PARAM && element.Category != null)
                    value = element.Category.Id;
                else
                    return false;
            }

            return _evaluator.Evaluate(value.Value, RuleValue.Value, 0);
        }
    }
}
