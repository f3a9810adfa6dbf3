// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FilterNumericRuleEvaluator, compares two numbers for a rule.
namespace Autodesk.Revit.DB
{
    public abstract class FilterNumericRuleEvaluator : APIObject
    {
        internal abstract bool Evaluate(double value, double ruleValue, double epsilon);
    }
}
