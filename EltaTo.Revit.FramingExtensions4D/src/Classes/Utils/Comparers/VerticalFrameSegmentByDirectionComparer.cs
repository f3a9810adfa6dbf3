using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    /// <summary>
    /// Orders vertical segments of a frame along a direction by the middle of their curves; a
    /// segment without a curve is placed by the line of its first beam in the model.
    /// </summary>
    public class VerticalFrameSegmentByDirectionComparer : IComparer<VerticalFrameSegment>
    {
        private readonly XYZ_ByDirectionComparer _comparer;
        private readonly Document _doc;

        public VerticalFrameSegmentByDirectionComparer(XYZ direction, Document doc)
        {
            _comparer = new XYZ_ByDirectionComparer(direction);
            _doc = doc;
        }

        public int Compare(VerticalFrameSegment x, VerticalFrameSegment y)
        {
            return _comparer.Compare(GetMiddle(x, _doc), GetMiddle(y, _doc));
        }

        internal static XYZ GetMiddle(VerticalFrameSegment segment, Document doc)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            if (curve == null && segment != null && doc != null)
            {
                curve = segment.GetAllBeams(doc)
                    .Select(x => (x.Location as LocationCurve)?.Curve)
                    .FirstOrDefault(x => x != null);
            }
            return curve == null ? XYZ.Zero : (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2.0;
        }
    }
}
