/*
 * Assembles the dimension configuration view model from services already built in an
 * ItemsProvider, sharing its event aggregator and repositories, and attaches a document holder
 * built from the application of the current document.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

public class DimensionConfigurationMainViewModelProvider : IProvider<DimensionConfigurationMainViewModel>
{
    ItemsProvider _provider;
    public DimensionConfigurationMainViewModelProvider(ItemsProvider provider)
    {
        _provider = provider;
    }

    public DimensionConfigurationMainViewModel Provide()
    {
        // The rule is created only to read its Name; ElementMeasureRuleByConfigProvider looks up
        // stored rules by this same default name.
        var defaultRule = new ElementMeasureRule();

        return new(
            new(_provider.EventAggregator, _provider.DimensionTypeRepository),
            _provider.ElementMeasureConfigRepository,
            _provider.ElementMeasureConfigProvider,
            _provider.EventAggregator,
            defaultRule.Name
            )
        {
            DocHolder = new(new (_provider.DocumentProvider.Provide().Application), false, true)
        };
    }
}
