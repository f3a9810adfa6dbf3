using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Model.Hosts;

/// <summary>
/// A host that stands at a point and rises along its height, as a column does: its ends are its
/// bottom and top.
/// </summary>
public class PointBasedHost : ElementHost
{
    public PointBasedHost(Element element, Line locationLine, BoundingBoxXYZ box) : base(element, locationLine, box)
    {
    }
}
