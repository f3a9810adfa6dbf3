/*
 * Holds the missing-type rows a view binds to; because the collection is observable, additions and
 * removals reach the bound list.
 */
using System.Collections.ObjectModel;
using System.Windows;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes;
public class RepairMissingTypesVM
{
    public ObservableCollection<MissingItemVM> Items { get; set; } =
        new ObservableCollection<MissingItemVM>();


}
