using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// One end of a frame (its side segment): the line of the host's end, how the host joins the
    /// wall there and the end configuration whose members are laid on it.
    /// </summary>
    public class EndFrameSegment : VerticalFrameSegment
    {
        private const double Tolerance = 1e-6;

        public FrameEndType EndType { get; set; }

        public WallJoinType JoinType { get; set; }

        public RotatableConnectionBase ConnectionConfig { get; set; }

        /// <summary>
        /// The UID of the element whose framing took the place of this end's members.
        /// </summary>
        public string ThisElementUidDeletedThisFrameEndBeams { get; set; }

        /// <summary>
        /// True where the top and the bottom of the host meet at the end, so the end's line
        /// shrinks to a point.
        /// </summary>
        public bool IsTriangle()
        {
            XYZ start = ProfileCurve?.GetStartPoint();
            XYZ end = ProfileCurve?.GetEndPoint();
            return start != null && end != null && start.IsAlmostEqualTo(end, Tolerance);
        }

        public int GetTotalBeamCount()
        {
            return FrameEndTypeUtils.GetTotalBeamCount(this);
        }

        /// <summary>
        /// True when the end's configuration places no members.
        /// </summary>
        public bool IsEmptyWallEndConfig()
        {
            return GetTotalBeamCount() == 0;
        }

        /// <summary>
        /// The first of the end's members that is in the model.
        /// </summary>
        public FamilyInstance GetFirstFramingBeam(Document doc)
        {
            return ProfileCurve?.FramingBeamsMngr?.FramingBeams?
                .Select(x => x?.GetBeam(doc) as FamilyInstance)
                .FirstOrDefault(x => x != null);
        }

        /// <summary>
        /// The end of the wall's location line (0 its start, 1 its end) nearer to this end;
        /// without a line the frame's right end is the line's end.
        /// </summary>
        public int GetWallEnd(Wall wall)
        {
            Curve line = (wall?.Location as LocationCurve)?.Curve;
            XYZ point = ProfileCurve?.GetStartPoint();
            if (line == null || point == null)
            {
                return Side == FrameSide.Right ? 1 : 0;
            }

            return point.DistanceTo(line.GetEndPoint(1)) < point.DistanceTo(line.GetEndPoint(0)) ? 1 : 0;
        }

        /// <summary>
        /// The family type of the end's members in the frame's layer, and how far the end's
        /// studs are set in from the end.
        /// </summary>
        public FamilySymbol GetWallEndFramingSymbol(Document doc, TotalFrame frame, out double sideOffset)
        {
            sideOffset = ConnectionConfig?.SideStudOffset ?? 0;
            return ConnectionConfig?.GetFramingSymbol(doc, frame.GetCurrentLayerWidth());
        }
    }
}
