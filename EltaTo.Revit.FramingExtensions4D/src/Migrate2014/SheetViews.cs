/*
 * Places a view on a sheet as a viewport centred at the given sheet point, lifting the 2D point to
 * Z = 0, and returns null if Revit refuses the placement.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Migrate2014;

public static class SheetViews
{
    public static Viewport CreateViewInSheet(ViewSheet newSheet, View neededViewOnSheet, UV newLocCenter)
    {
        try
        {
            return Viewport.Create(newSheet.Document, newSheet.Id, neededViewOnSheet.Id,
                new XYZ(newLocCenter.U, newLocCenter.V, 0));
        }
        catch
        {
        }
        return null;
    }
}
