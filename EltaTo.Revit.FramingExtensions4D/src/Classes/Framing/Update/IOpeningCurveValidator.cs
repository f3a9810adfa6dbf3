using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;

/// <summary>
/// Decides whether an opening outline curve is framed.
/// </summary>
public interface IOpeningCurveValidator
{
    bool IsCurveValidForFrame(Curve c);
}
