using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Model.Hosts;

/// <summary>
/// A duct, pipe or other MEP curve as a host.
/// </summary>
public class MepHost : ElementHost
{
    private const double Tolerance = 1e-6;

    public MepHost(Element element, Line locationLine, BoundingBoxXYZ box) : base(element, locationLine, box)
    {
    }

    /// <summary>
    /// True when the MEP curve runs up and down.
    /// </summary>
    public bool IsVertical()
    {
        return LengthCurve.Direction.CrossProduct(XYZ.BasisZ).GetLength() < Tolerance;
    }
}
