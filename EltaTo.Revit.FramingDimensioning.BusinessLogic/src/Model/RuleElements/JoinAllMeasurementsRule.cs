using System.Collections.Generic;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.RuleElements
{
    /// <summary>
    /// Joins all measurements of the same direction into one dimension line.
    /// </summary>
    public class JoinAllMeasurementsRule : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements)
        {
            var joiner = new MeasurementsJoiner();
            joiner.AddGroup(measurements);
            return joiner.GetJoined();
        }
    }
}
