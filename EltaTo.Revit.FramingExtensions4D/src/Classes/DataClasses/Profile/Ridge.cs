using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// The ridge studs at a node of the top or bottom profile, where two plate segments of
    /// different pitch meet.
    /// </summary>
    public class Ridge : VerticalFrameSegment
    {
        public Ridge()
        {
        }

        public Ridge(Curve curve, int number) : base(curve, number)
        {
        }
    }
}
