/*
 * MeasureRule for rebars that adds nothing of its own; both constructors hand over to MeasureRule,
 * the second with the views the rule may measure in.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The rule for rebars.
    /// </summary>
    public class RebarMeasureRule : MeasureRule
    {
        public RebarMeasureRule()
        {
        }

        public RebarMeasureRule(IEnumerable<ElementViewType> availableViews) : base(availableViews)
        {
        }
    }
}
