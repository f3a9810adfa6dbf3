using System.Collections.Generic;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// The measurements made by one tab of a rule and the elements they measure.
    /// </summary>
    public class MeasurementInfo
    {
        public ElementViewType ElementPositionInView { get; set; }

        public List<ElementOrLinkedElement> Measurables { get; set; } = new List<ElementOrLinkedElement>();

        public List<Measurement> Measurements { get; set; } = new List<Measurement>();

        public JoinMeasurementsBetweenSameRuleTabsInfo JoinBetweenSameRuleTabsInfo { get; set; }

        public bool JoinMeasuresBetweenSameRuleDifferentTabs { get; set; }
    }
}
