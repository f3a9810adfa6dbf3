using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Writes on each member of a frame how high its lowest point stands above the project base
/// point, the point the project keeps its heights from.
/// </summary>
public class DeltaZFromProjectPersistedPoint
{
    private const string DeltaZParameter = "FM Delta Z";

    private readonly List<FamilyInstance> _members;
    private readonly double _baseZ;

    private DeltaZFromProjectPersistedPoint(List<FamilyInstance> members, double baseZ)
    {
        _members = members;
        _baseZ = baseZ;
    }

    /// <summary>
    /// The setter of the members of the manager's frame, the details left out.
    /// </summary>
    public static DeltaZFromProjectPersistedPoint GetDeltaZSetter(WallFramingManager frameManager, Document doc)
    {
        return new DeltaZFromProjectPersistedPoint(frameManager.Frame.GetAllFrameBeams(doc, true, false),
            BasePoint.GetProjectBasePoint(doc).Position.Z);
    }

    /// <summary>
    /// Members with neither a location curve nor a location point are skipped.
    /// </summary>
    public void SetZDeltas()
    {
        foreach (FamilyInstance member in _members)
        {
            double? lowest = member.Location switch
            {
                LocationCurve curve => Math.Min(curve.Curve.GetEndPoint(0).Z, curve.Curve.GetEndPoint(1).Z),
                LocationPoint point => point.Point.Z,
                _ => null
            };
            if (lowest.HasValue)
            {
                member.SetParameterValue(DeltaZParameter, lowest.Value - _baseZ);
            }
        }
    }
}
