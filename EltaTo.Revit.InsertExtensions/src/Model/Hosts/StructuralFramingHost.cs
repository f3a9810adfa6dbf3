using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Model.Hosts;

/// <summary>
/// A beam or brace (structural framing) as a host: its details take the column rule at LT joints.
/// </summary>
public class StructuralFramingHost : ElementHost
{
    public StructuralFramingHost(Element element, Line locationLine, BoundingBoxXYZ box) : base(element, locationLine, box)
    {
    }
}
