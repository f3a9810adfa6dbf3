/*
 * View model for the rule list of the current measure configuration, linked to other views through
 * Prism's event aggregator. On a MeasureConfigurationChangeEvent it selects the configuration's
 * first rule and shows that configuration's rules. Every assignment to SelectedMeasureRule is
 * published as a MeasureRuleChangeEvent.
 */
using EltaTo.Revit.FramingDimensioning.UI.Base;
using EltaTo.Revit.FramingDimensioning.UI.Events;
using EltaTo.Revit.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;
using System.Collections.ObjectModel;

namespace EltaTo.Revit.FramingDimensioning.UI.ViewModels;
public class MeasureRulesViewModel : ViewModelBase
{
    private IEventAggregator _eventAggregator;
    private MeasureRuleWrapper _selectedMeasureRule;
    private ObservableCollection<MeasureRuleWrapper> _measureRules;

    public MeasureRulesViewModel(IEventAggregator eventAggregator)
    {
        _eventAggregator = eventAggregator;
        Initialize();
    }

    public MeasureRuleWrapper SelectedMeasureRule
    {
        get { return _selectedMeasureRule; }
        set
        {
            _selectedMeasureRule = value;
            OnPropertyChanged(nameof(SelectedMeasureRule));
        }
    }

    public ObservableCollection<MeasureRuleWrapper> MeasureRules
    {
        get { return _measureRules; }
        set
        {
            _measureRules = value;
            OnPropertyChanged(nameof(MeasureRules));
        }
    }

    public void ChangeMeasureConfiguration(MeasureConfigurationWrapper measureConfiguration)
    {
        // A configuration with no rules throws ArgumentOutOfRangeException here. The selection is
        // set before the list, so the rule event is published while MeasureRules still holds the
        // old rules.
        SelectedMeasureRule = measureConfiguration.Rules[0];
        MeasureRules = measureConfiguration.Rules;
    }

    private void Initialize()
    {
        InitializeHandlers();
        SubscribeEvents();
    }

    private void InitializeHandlers()
    {
        // The setter does not compare values, so this handler also publishes on null or on the
        // same rule.
        PropertyChanged += (s, e) =>
        {
            if (e.PropertyName is nameof(SelectedMeasureRule))
            {
                _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(SelectedMeasureRule);
            }
        };
    }

    private void SubscribeEvents()
    {
        _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(ChangeMeasureConfiguration);
    }
}
