using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Model.Hosts;

/// <summary>
/// A fabrication part (a straight duct or pipe of a fabrication service) as a host; hangers are
/// placed on it by the service's buttons.
/// </summary>
public class FabricationMepHost : MepHost
{
    public FabricationMepHost(Element element, Line locationLine, BoundingBoxXYZ box) : base(element, locationLine, box)
    {
    }
}
