using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// The model data the bid screens offer to insert.
    /// </summary>
    public static class MyBid
    {
        /// <summary>
        /// The family types of the active document, a row each: "Id" (Int32), "FamilyAndType"
        /// ("Family: Type", the name the quantity analysis counts elements by) and
        /// "ElementObject" (the type itself).
        /// </summary>
        public static DataTable GetFamilySymbolsData(UIApplication uiApp)
        {
            var table = new DataTable("FamilySymbols");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("FamilyAndType", typeof(string));
            table.Columns.Add("ElementObject", typeof(Element));
            foreach (FamilySymbol symbol in new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfClass(typeof(FamilySymbol)))
                table.Rows.Add(checked((int)symbol.Id.IntOrLong()), symbol.FamilyName + ": " + symbol.Name, symbol);
            return table;
        }
    }
}
