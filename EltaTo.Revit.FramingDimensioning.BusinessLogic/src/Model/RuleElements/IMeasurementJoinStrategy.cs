using System.Collections.Generic;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.RuleElements
{
    /// <summary>
    /// One step that joins or filters the dimension lines of one direction.
    /// </summary>
    public interface IMeasurementJoinStrategy
    {
        IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements);
    }
}
