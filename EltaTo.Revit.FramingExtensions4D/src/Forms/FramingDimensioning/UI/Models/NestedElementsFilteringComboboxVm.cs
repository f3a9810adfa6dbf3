/*
 * Combo box view model for choosing how nested elements are measured, either as separate elements
 * or combined into the main element. The choice is read from and written to a
 * FilterNestedElementsConfiguration held by reference. The two items are fixed when the view model
 * is constructed, and a separate visibility value is set from outside.
 */
using System.Windows;
using EltaTo.CommonControls.UI.DisplayModel;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;

public class NestedElementsFilteringComboboxVm : ComboBoxVm<NestedElementsFiltering>
{
    /// <summary>
    /// Shared configuration object; CurrentItem edits this object directly, so the change goes into
    /// the same configuration the rule uses.
    /// </summary>
    private readonly FilterNestedElementsConfiguration _model;

    public NestedElementsFilteringComboboxVm(FilterNestedElementsConfiguration model)
    {
        _model = model;
        Init();
    }

    public NestedElementsFilteringComboboxVm()
    {
        Init();
    }

    private Visibility _nestedElementsFilteringVisibility;
    public Visibility NestedElementsFilteringVisibility
    {
        get => _nestedElementsFilteringVisibility;
        private set => SetProperty(ref _nestedElementsFilteringVisibility, value);
    }

    private void Init()
    {
        // Each entry pairs the enum name as its key with a localized label, which falls back to
        // the English text when no translation is found, and the enum value itself.
        AvailableItems =
        [
            new(
                NestedElementsFiltering.AsSeparate.ToString(),
                Ac.Mui.Localization.GetString("labelSharedNestedElementsAsSeparate", "As Separate Elements"),
                NestedElementsFiltering.AsSeparate
            ),
            new(
                NestedElementsFiltering.AsMainElement.ToString(),
                Ac.Mui.Localization.GetString("labelSharedNestedElementsAsMainElement", "As Combined Element"),
                NestedElementsFiltering.AsMainElement
            )
        ];
    }

    public override NestedElementsFiltering CurrentItem
    {
        get => _model.NestedElementsMeasurementType;
        // SetProperty writes through the ref into the model's field, so the combo box selection
        // and the configuration always hold the same value without a separate copy.
        set => SetProperty(ref _model.NestedElementsMeasurementType, value);
    }
    
    /// <summary>
    /// The visibility setter is private, so this method is the only way to change it from outside.
    /// </summary>
    public void SetVisibility(Visibility visibility)
    {
        NestedElementsFilteringVisibility = visibility;
    }
}
