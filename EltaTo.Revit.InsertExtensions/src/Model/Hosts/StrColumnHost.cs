using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Model.Hosts;

/// <summary>
/// A structural column as a host: its details take the column rules at L and T butt joints.
/// </summary>
public class StrColumnHost : PointBasedHost
{
    public StrColumnHost(Element element, Line locationLine, BoundingBoxXYZ box) : base(element, locationLine, box)
    {
    }
}
