/*
 * Combo box view model for the rebar presentation mode, offering Show All, Show First and Last,
 * and Middle. The selected mode is stored straight in the PresentationMode field of a
 * RebarCommonMeasureSettings object, the same one the wrapper passes in. A visibility value is
 * kept alongside and changed only through SetVisibility.
 */
using System.Collections.ObjectModel;
using System.Windows;
using EltaTo.CommonControls.UI.DisplayModel;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;

public class RebarPresentationModeWithNoneComboboxVm : ComboBoxVm<RebarPresentationMode>
{
    /// <summary>
    /// Settings object that the selection is written into; it is shared with
    /// RebarCommonMeasureSettingsWrapper.
    /// </summary>
    private readonly RebarCommonMeasureSettings _model;

    public RebarPresentationModeWithNoneComboboxVm()
    {
        Init();
    }

    public RebarPresentationModeWithNoneComboboxVm(RebarCommonMeasureSettings model)
    {
        _model = model;
        Init();
    }

    private Visibility _structuralMaterialFilterVisibility;
    public Visibility StructuralMaterialFilterVisibility
    {
        get => _structuralMaterialFilterVisibility;
        private set => SetProperty(ref _structuralMaterialFilterVisibility, value);
    }

    private void Init()
    {
        // The items follow a fixed order, All, FirstLast, then Middle, and that order is the order
        // the list shows them in. Each key is the enum name, and each label is a localized string
        // looked up by resource key.
        AvailableItems = new ObservableCollection<EltaTo.Common.Model.DisplayModel<RebarPresentationMode>>
        {
            new(
                RebarPresentationMode.All.ToString(),
                Ac.Mui.Localization.GetString("labelRebarPresentationAll", "Show All"), 
                RebarPresentationMode.All
            ),

            new(
                RebarPresentationMode.FirstLast.ToString(),
                Ac.Mui.Localization.GetString("labelRebarPresentationFirstLast", "Show First and Last"),
                RebarPresentationMode.FirstLast
            ),

            new(
                RebarPresentationMode.Middle.ToString(),
                Ac.Mui.Localization.GetString("labelRebarPresentationMiddle", "labelRebarPresentationMiddle"),
                RebarPresentationMode.Middle
            )
        };
    }

    public override RebarPresentationMode CurrentItem
    {
        get => _model.PresentationMode;
        // Passing the model field by ref means the settings are updated in place when the property
        // changes.
        set => SetProperty(ref _model.PresentationMode, value);
    }

    public void SetVisibility(Visibility visibility)
    {
        StructuralMaterialFilterVisibility = visibility;
    }
}
