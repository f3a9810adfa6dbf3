/*
 * Factory that makes a new ElementMeasureBuilderByConfiguration for each configuration passed in,
 * so no builder is shared between calls.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories
{
    public class ElementMeasureBuilderByConfigurationFactory : IElementMeasureBuilderFactory<MeasureConfiguration>
    {
        public IElementMeasureBuilder Create(MeasureConfiguration configuration)
        {
            return new ElementMeasureBuilderByConfiguration(configuration);
        }
    }
}
