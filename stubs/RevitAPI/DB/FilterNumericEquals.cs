// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FilterNumericEquals, passes values equal to the rule's.
using System;

namespace Autodesk.Revit.DB
{
    public class FilterNumericEquals : FilterNumericRuleEvaluator
    {
        internal override bool Evaluate(double value, double ruleValue, double epsilon) => Math.Abs(value - ruleValue) <= epsilon;
    }
}
