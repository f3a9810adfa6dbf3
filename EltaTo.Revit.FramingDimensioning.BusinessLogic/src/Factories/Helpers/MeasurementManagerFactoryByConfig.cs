using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    /// <summary>
    /// Creates the measurement manager of a run for the view provided at that moment.
    /// </summary>
    public class MeasurementManagerFactoryByConfig
    {
        private readonly IProvider<View> _viewProvider;

        public MeasurementManagerFactoryByConfig(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        public MeasurementManager Create(MeasureConfigurationSettings settings)
        {
            return new MeasurementManager(_viewProvider.Provide(), settings);
        }
    }
}
