/*
 * Factory that fulfils the shared IFactory contract for turning a StandardViewModelFactoryModel
 * into a MeasureRuleViewModel.
 */
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.FactoryModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.ViewModelFactories;

public class StandardMeasureRuleViewModelFactory : IFactory<MeasureRuleViewModel, StandardViewModelFactoryModel>
{
    public MeasureRuleViewModel Create(StandardViewModelFactoryModel helper)
    {
        return null;
    }
}
