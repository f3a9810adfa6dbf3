/*
 * Join strategy that removes redundant measurements and keeps the rest in input order; no
 * measurement is merged or changed.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.RuleElements;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Filter
{
    /// <summary>
    /// Drops a measurement whose points another measurement already holds: a strict subset, or an
    /// equal one that came later.
    /// </summary>
    public class UniqueFilterRule : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements)
        {
            var list = measurements.ToList();
            var result = new List<Measurement>();

            for (int i = 0; i < list.Count; i++)
            {
                var measurement = list[i];
                // Each measurement is tested against every other input for being a subset of it,
                // but against only the already kept ones for being the same. So among several
                // measurements that are the same, only the earliest can pass the second test.
                bool covered = list.Where((other, j) => j != i).Any(other => measurement.IsSubSetOf(other)) ||
                               result.Any(kept => IsSame(measurement, kept));
                if (!covered)
                    result.Add(measurement);
            }

            return result;
        }

        /// <summary>
        /// Two measurements are the same when their segment counts are equal and the other contains
        /// every segment key of this one.
        /// </summary>
        private static bool IsSame(Measurement measurement, Measurement other)
        {
            return measurement.TotalSegements == other.TotalSegements &&
                   measurement.MeasureSegments.Keys.All(other.ContainsSegment);
        }
    }
}
