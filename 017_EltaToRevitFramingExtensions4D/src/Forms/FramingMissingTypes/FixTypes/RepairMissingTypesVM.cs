using System.Collections.ObjectModel;
using System.Windows;
using EltaTo.Common.WpfExtensions.MVVM;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.JoinTypes.Openings;
using EltaTo.Revit.FramingExtensions4D.Forms.Show;
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes;
/// <summary>
/// Holds the rows shown in the repair window; the collection is observable, so added rows appear in
/// the bound list.
/// </summary>
public class RepairMissingTypesVM
{
    public ObservableCollection<MissingItemVM> Items { get; set; } =
        new ObservableCollection<MissingItemVM>();


}
