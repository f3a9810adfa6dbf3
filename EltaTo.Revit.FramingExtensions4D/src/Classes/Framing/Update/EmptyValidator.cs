/*
 * Opening-curve validator that accepts every curve without checking it.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;

public class EmptyValidator : IOpeningCurveValidator
{
    public bool IsCurveValidForFrame(Curve c)
    {
        // Even a null curve passes, since it is never read.
        return true;
    }
}
