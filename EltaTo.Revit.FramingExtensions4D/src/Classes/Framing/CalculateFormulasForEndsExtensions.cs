/*
 * Tells whether formulas apply at the start or at the end. Both counts for either end, Start only
 * for the start, and End only for the end.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    public static class CalculateFormulasForEndsExtensions
    {
        public static bool IsStartCalculatable(this CalculateFormulasForEnds enu) =>
            (enu == CalculateFormulasForEnds.Both || enu == CalculateFormulasForEnds.Start);

        public static bool IsEndCalculatable(this CalculateFormulasForEnds enu) =>
            (enu == CalculateFormulasForEnds.Both || enu == CalculateFormulasForEnds.End);

    }
}
