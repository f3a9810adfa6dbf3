using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
    /// <summary>
    /// Calculates the formula parameters of a member at the chosen ends.
    /// </summary>
    public interface IBeamFormulaCalculator
    {
        void Calculate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both);
    }
}
