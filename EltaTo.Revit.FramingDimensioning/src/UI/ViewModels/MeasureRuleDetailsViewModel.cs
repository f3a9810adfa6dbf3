/*
 * View model for editing one measure rule. Rule holds the wrapper being shown and raises a
 * notification when it is replaced, either through ChangeRule or through the setter. Two fixed
 * lists supply the sides to choose from: Top and Bottom for horizontal, Left and Right for
 * vertical.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.UI.Base;
using EltaTo.Revit.FramingDimensioning.UI.ModelWrappers;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingDimensioning.UI.ViewModels;
public class MeasureRuleDetailsViewModel : ViewModelBase
{
    public MeasureRuleWrapper _rule;

    public MeasureRuleDetailsViewModel()
    {
        Initialize();
    }

    public MeasureRuleWrapper Rule
    {
        get => _rule;
        set
        {
            _rule = value;
            OnPropertyChanged(nameof(Rule));
        }
    }

    public IReadOnlyCollection<HorizontalDirection> TotalHorizontalSides { get; private set; }
    public IReadOnlyCollection<VerticalDirection> TotalVerticalSides { get; private set; }

    public void ChangeRule(MeasureRuleWrapper rule)
    {
        Rule = rule;
    }

    private void Initialize()
    {
        InitializeSources();
    }

    private void InitializeSources()
    {
        // The side lists are filled once in the constructor and never replaced, so their setters
        // do not need to raise notifications.
        TotalHorizontalSides = [
            HorizontalDirection.Top,
            HorizontalDirection.Bottom];

        TotalVerticalSides = [
            VerticalDirection.Left,
            VerticalDirection.Right];
    }
}
