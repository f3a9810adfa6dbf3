/*
 * PlateSettings for bottom plates, adding a public RowCount field;
 * ObsoletePlateSettingsMigrator.Migrate builds instances from older bottom-plate data.
 */
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;


public class BottomPlateSettings : PlateSettings
{
    public int RowCount;
}
