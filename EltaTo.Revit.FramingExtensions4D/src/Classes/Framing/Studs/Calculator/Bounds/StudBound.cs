using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;

/// <summary>
/// A plane that bounds the studs on one side, with the kind of member it was taken from.
/// </summary>
public class StudBound
{
    public StudBound(Plane plane, StudType studType, FrameSide side)
    {
        Plane = plane;
        StudType = studType;
        Side = side;
    }

    public Plane Plane { get; }

    public StudType StudType { get; }

    public FrameSide Side { get; }
}
