/*
 * Source kinds for a normative data item, with zero meaning undefined.
 */
namespace EltaTo.Revit.Extentions.Common.FormulaCalculator
{
    public enum NormativeDataItemSource
    {
        Undefined = 0,
        Project = 1,
        Element = 2,
        Calculated = 3,
        Normative = 4,
        Constant = 5,
    }
}
