using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.WorkshopDrawings.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;

/// <summary>
/// Gives the left and right planes that bound the openings of a frame along its length.
/// </summary>
public interface IHorizontalOpeningBoundsProvider
{
    List<TwoBoundingPlanes> GetOpeningBounds();

    TwoBoundingPlanes GetOpeningBound(FrameOpening fOpening);
}
