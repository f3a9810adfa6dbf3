/*
 * Groups one opening with its side bounds and its top cripple-zone bounds; the fields are public
 * and can be changed after construction.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.WorkshopDrawings.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

public class OpeningSideBounds
{
    public TwoBoundingPlanes SideBounds;
    public TwoBoundingPlanes CrippleBounds;
    public FrameOpening FOpening;

    public OpeningSideBounds(
        TwoBoundingPlanes sideBounds, TwoBoundingPlanes crippleBounds, FrameOpening fOpening)
    {
        SideBounds = sideBounds;
        CrippleBounds = crippleBounds;
        FOpening = fOpening;
    }
}
