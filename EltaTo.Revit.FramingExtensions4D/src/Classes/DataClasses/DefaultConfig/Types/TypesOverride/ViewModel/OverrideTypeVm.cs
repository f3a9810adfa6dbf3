/*
 * Combo view model for choosing Global or ByMemberType. It reads and writes the mode directly on
 * the shared settings model. On a real change it publishes FrameOverrideTypeChanged, so the owner
 * can confirm or reject the switch.
 */
using EltaTo.CommonControls.UI.DisplayModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

public class OverrideTypeVm : ComboBoxVm<OverrideType>
{
    private readonly FrameTypesOverrideSettings _model;
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Cleared only during UndoCurrentItemChange, so the revert does not publish a second change
    /// event.
    /// </summary>
    private bool _publishEvent = true;

    public OverrideTypeVm(FrameTypesOverrideSettings model, IEventAggregator eventAggregator)
    {
        _eventAggregator = eventAggregator;
        _model = model;
        Init();
    }

    private void Init()
    {
        AvailableItems = new System.Collections.ObjectModel.ObservableCollection<Common.Model.DisplayModel<OverrideType>>()
        {
            new Common.Model.DisplayModel<OverrideType>(OverrideType.Global.ToString(), Ac.Mui.Localization.GetString("labelGlobal", "Global"), OverrideType.Global),
            new Common.Model.DisplayModel<OverrideType>(OverrideType.ByMemberType.ToString(), Ac.Mui.Localization.GetString("labelByMemberType", "By Member Type"), OverrideType.ByMemberType),
        };
    }

    public override OverrideType CurrentItem
    {
        get => _model.OverrideType;
        set
        {
            // Computed before SetProperty, because afterwards the field already holds the new
            // value and the comparison would always be equal.
            var changed = _model.OverrideType != value;
            SetProperty(ref _model.OverrideType, value);
            if (changed && _publishEvent)
            {
                _eventAggregator.GetEvent<FrameOverrideTypeChanged>().Publish();
            }
        }
    }

    /// <summary>
    /// There are only two modes, so setting the other one restores the value before the rejected
    /// change. Example: the user picks Global, so the model holds Global, declines the dialog, and
    /// this sets ByMemberType again.
    /// </summary>
    public void UndoCurrentItemChange()
    {
        _publishEvent = false;

        var savedValue = CurrentItem;
        Init();

        if (savedValue == OverrideType.Global)
        {
            CurrentItem = OverrideType.ByMemberType;
        }
        else
        {
            CurrentItem = OverrideType.Global;
        }

        _publishEvent = true;
    }
}
