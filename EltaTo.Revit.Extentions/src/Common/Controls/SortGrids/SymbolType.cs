/*
 * Classifies a symbol as numeric, lowercase or uppercase, with zero meaning undefined.
 */
namespace EltaTo.Revit.Extentions.Common.Controls.SortGrids
{

    public enum SymbolType
    {
        Undefined = 0,
        Numeric = 1,
        Lower = 2,
        Upper = 3
    }
}
