using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// How each end of a plate segment meets a V join: mitered or not, or null where the end
    /// meets none.
    /// </summary>
    public class SegmentEndsVJoinData
    {
        public VJoinData Start { get; set; }

        public VJoinData End { get; set; }

        public void SetStart(VJoinData start)
        {
            Start = start;
        }

        public void SetEnd(VJoinData end)
        {
            End = end;
        }
    }
}
