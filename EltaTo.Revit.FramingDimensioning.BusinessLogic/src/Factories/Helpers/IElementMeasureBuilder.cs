using System.Collections.Generic;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    /// <summary>
    /// Gathers the measurements of elements and groups them into dimension lines.
    /// </summary>
    public interface IElementMeasureBuilder
    {
        SystemMeasurementInfo Build(IEnumerable<ElementOrLinkedElement> elements, ElementMeasurerGeneric measurer);
    }
}
