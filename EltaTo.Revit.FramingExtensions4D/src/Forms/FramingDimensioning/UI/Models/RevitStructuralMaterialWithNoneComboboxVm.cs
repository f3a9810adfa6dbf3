/*
 * Combo box view model that lists every StructuralMaterialType as an integer choice, plus a None
 * entry with the value -1. The selected integer is stored in FilterByStructuralMaterialType on a
 * FilterElementsConfiguration. The list is built once, sorted by name, and None is placed first.
 * Visibility is forced to Collapsed at the Notice proficiency level, whatever value was set.
 */
using System;
using EltaTo.CommonControls.UI;
using EltaTo.CommonControls.UI.DisplayModel;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB.Structure;
using System.Windows;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;

public class RevitStructuralMaterialWithNoneComboboxVm : ComboBoxVm<int>
{
    private readonly FilterElementsConfiguration _model;

    public RevitStructuralMaterialWithNoneComboboxVm()
    {
        Init();
    }

    public RevitStructuralMaterialWithNoneComboboxVm(FilterElementsConfiguration model)
    {
        _model = model;
        Init();
    }

    private Visibility _structuralMaterialFilterVisibility;
    public Visibility StructuralMaterialFilterVisibility
    {
        // The global Notice check overrides the stored value only while reading. A value set
        // through SetVisibility is kept and shows again once the level changes.
        get =>
            GLOBAL_SETTINGS.UserProficiencySmartDimensions == UserProficiencyLevel.Notice ?
            Visibility.Collapsed :
            _structuralMaterialFilterVisibility;

        private set => SetProperty(ref _structuralMaterialFilterVisibility, value);
    }

    private void Init()
    {
        // Create a new collection
        AvailableItems = [];

        // Add items from the enum
        foreach (var materialType in Enum.GetValues(typeof(StructuralMaterialType)))
        {
            // The key and the label are both the raw enum name, and the value is the enum cast to
            // int.
            AvailableItems.Add(new((materialType.ToString()), (materialType.ToString()), ((int)materialType)));
        }

        // Sort the collection by name
        AvailableItems = new(AvailableItems.OrderBy(x => x.Name));

        // Add None at the beginning
        AvailableItems.Insert(0, new("None", "None", -1));
    }

    public override int CurrentItem
    {
        get => _model.FilterByStructuralMaterialType;
        set => SetProperty(ref _model.FilterByStructuralMaterialType, value);
    }

    public void SetVisibility(Visibility visibility)
    {
        StructuralMaterialFilterVisibility = visibility;
    }
}
