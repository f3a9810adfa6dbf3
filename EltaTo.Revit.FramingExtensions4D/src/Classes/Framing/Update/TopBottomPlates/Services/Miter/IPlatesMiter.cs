using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    /// <summary>
    /// Mitres the plate ends where neighbouring profile segments meet.
    /// </summary>
    public interface IPlatesMiter
    {
        void Miter<T>(List<T> segments, bool fallbackRotateBySlope) where T : ProfileSegment;
    }
}
