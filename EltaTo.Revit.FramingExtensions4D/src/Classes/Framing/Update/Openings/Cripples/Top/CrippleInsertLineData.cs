using Autodesk.Revit.DB;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// The insert line of a cripple or trimmer: the segments its ends join (by UID), the flanges it
    /// is shortened by at each end and the elements it meets.
    /// </summary>
    public class CrippleInsertLineData : IInsertLineData
    {
        public Line InsertLine { get; set; }

        /// <summary>
        /// A member's insert line is straight: a curve given here is taken by its end points.
        /// </summary>
        Curve IInsertLineData.InsertLine
        {
            get => InsertLine;
            set => InsertLine = value == null ? null : value as Line ?? LineUtils.NewLineBound(value.GetEndPoint(0), value.GetEndPoint(1));
        }

        public bool ElementIsMovedWhenIntersectsWithOtherElement { get; set; }

        public string TopUID { get; set; }

        public string BottomUID { get; set; }

        public double TopFlange { get; set; }

        public double BottomFlange { get; set; }

        /// <summary>
        /// The element met above the member (another opening's sill or header), if any.
        /// </summary>
        public PointAndElement TopIntersectCustom { get; set; }

        /// <summary>
        /// The element met below the member, if any.
        /// </summary>
        public PointAndElement BottomIntersectCustom { get; set; }

        public PointAndElement JoinsOnStart { get; set; }

        public PointAndElement JoinsOnEnd { get; set; }

        public bool DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes { get; set; }

        public IInsertLineData Transform(Transform transform)
        {
            var copy = (CrippleInsertLineData)MemberwiseClone();
            copy.InsertLine = InsertLine?.CreateTransformed(transform) as Line;
            return copy;
        }
    }
}
