/*
 * Pairs a top plate lookup with a bottom plate lookup built from the same frame, both set with the
 * same lengthen distance. Given an end point of a vertical member, it returns the matching
 * segment's uid, or the segment together with the intersection point.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Finds the top and the bottom plate segments of a frame that a vertical member's ends meet.
    /// The same extension distance is used for both lookups.
    /// </summary>
    public class ConnectsToTopBottomProfileHelper
    {
        private readonly ConnectsToProfileHelper<TopProfileSegment> _top;
        private readonly ConnectsToProfileHelper<BottomProfileSegment> _bottom;

        /// <summary>
        /// Private, so every instance comes from GetFromFrame with both lookups set up.
        /// </summary>
        private ConnectsToTopBottomProfileHelper(ConnectsToProfileHelper<TopProfileSegment> top,
            ConnectsToProfileHelper<BottomProfileSegment> bottom)
        {
            _top = top;
            _bottom = bottom;
        }

        public static ConnectsToTopBottomProfileHelper GetFromFrame(TotalFrame frame, double lengthenDist)
        {
            // The bottom lookup takes the distance through a setter after it is created, while the
            // top lookup takes it at creation.
            var bottom = ConnectsToProfileHelper<BottomProfileSegment>.GetBottomFromFrame(frame);
            bottom.SetLengthenDistance(lengthenDist);
            return new ConnectsToTopBottomProfileHelper(
                ConnectsToProfileHelper<TopProfileSegment>.GetTopFromFrame(frame, lengthenDist), bottom);
        }

        /// <summary>
        /// Returns only the uid; use the segment methods when the intersection point is needed.
        /// </summary>
        public string GetConnectedTopSegmentUid(XYZ point)
        {
            return _top.GetConnectedSegmentUid(point);
        }

        public string GetConnectedBottomSegmentUid(XYZ point)
        {
            return _bottom.GetConnectedSegmentUid(point);
        }

        public TopProfileSegment GetConnectedTopSegment(XYZ point, out XYZ intersectionPoint)
        {
            return _top.GetConnectedSegment(point, out intersectionPoint);
        }

        public BottomProfileSegment GetConnectedBottomSegment(XYZ point, out XYZ intersectionPoint)
        {
            return _bottom.GetConnectedSegment(point, out intersectionPoint);
        }
    }
}
