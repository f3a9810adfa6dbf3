using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry.Extensions;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Joins measurements into one dimension line per order direction. The first measurement of
    /// each direction takes the points of the later ones, so it keeps its own line and settings.
    /// </summary>
    public class MeasurementsJoiner
    {
        private readonly List<Measurement> _measurements = new List<Measurement>();

        public void AddGroup(IEnumerable<Measurement> measurements)
        {
            _measurements.AddRange(measurements.Where(m => m != null));
        }

        /// <summary>
        /// Measurements without points are left out; measurements whose order directions are
        /// parallel (either way) end up in one.
        /// </summary>
        public IEnumerable<Measurement> GetJoined()
        {
            var joined = new List<Measurement>();

            foreach (var measurement in _measurements.Where(m => m.TotalSegements > 0))
            {
                var target = joined.FirstOrDefault(j => j.OrderDirection.IsParallel(measurement.OrderDirection));
                if (target == null)
                {
                    joined.Add(measurement);
                }
                else if (!ReferenceEquals(target, measurement))
                {
                    target.Add(measurement);
                }
            }

            return joined;
        }
    }
}
