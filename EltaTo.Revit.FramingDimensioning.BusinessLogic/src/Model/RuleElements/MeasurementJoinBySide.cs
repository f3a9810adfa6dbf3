using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.RuleElements
{
    /// <summary>
    /// Joins only the measurements placed on the same side, so each side keeps its own line.
    /// </summary>
    public class MeasurementJoinBySide : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements)
        {
            var result = new List<Measurement>();
            foreach (var side in measurements.GroupBy(m => m.SimplifiedDimensionPositionOnSide))
            {
                var joiner = new MeasurementsJoiner();
                joiner.AddGroup(side);
                result.AddRange(joiner.GetJoined());
            }

            return result;
        }
    }
}
