/*
 * Pairs a Revit family symbol with a power and a length value, and renders all three as one
 * semicolon-separated key=value string.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Calculate.Heating
{
    public class RadiatorSymbolInfo
    {
        public FamilySymbol symbol;
        public double Power;
        public double Length;

        public RadiatorSymbolInfo(FamilySymbol symbol, double Power, double Length)
        {
            this.symbol = symbol;
            this.Power = Power;
            this.Length = Length;
        }

        public override string ToString()
        {
            // The doubles are formatted with the current culture, so the decimal separator can
            // vary between machines.
            return "symbolId="+symbol.Id.ToString()+";Power="+Power.ToString()+";Length="+Length.ToString();
        }
    }
}
