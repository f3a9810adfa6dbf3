/*
 * Join strategy that chains other strategies into one.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.RuleElements
{
    /// <summary>
    /// Runs its strategies in order, each on the result of the one before.
    /// </summary>
    public class CompositeJoinRule : IMeasurementJoinStrategy
    {
        private readonly List<IMeasurementJoinStrategy> _strategies;

        public CompositeJoinRule(List<IMeasurementJoinStrategy> strategies)
        {
            _strategies = strategies;
        }

        public IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements)
        {
            // The input is listed once and each output is listed again, so every strategy gets a
            // finished list; with no strategies, the input comes back unchanged as a list.
            // Example: with [UniqueFilterRule, another rule], redundant measurements are dropped
            // first and the rest are handed on.
            var result = measurements.ToList();
            foreach (var strategy in _strategies)
            {
                result = strategy.Join(result).ToList();
            }

            return result;
        }
    }
}
