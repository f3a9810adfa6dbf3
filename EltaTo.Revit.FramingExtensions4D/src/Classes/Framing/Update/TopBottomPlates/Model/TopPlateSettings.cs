/*
 * PlateSettings for top plates, adding a public RowCount field.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;


public class TopPlateSettings : PlateSettings
{
    public int RowCount;
}
