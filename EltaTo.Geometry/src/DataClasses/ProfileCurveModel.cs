using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.DataClasses
{
    /// <summary>
    /// The outline of a frame host split into its bottom, left side, right side and top curves,
    /// each list ordered from left to right (sides from bottom to top). The uncut lists hold the
    /// top and bottom edges as they run before openings cut them.
    /// </summary>
    public class ProfileCurveModel
    {
        /// <summary>
        /// Keeps the lists it is given; the uncut edges start as copies of the given top and
        /// bottom lists.
        /// </summary>
        public ProfileCurveModel(List<Curve> bottomCurves, List<Curve> leftSideCurves, List<Curve> rightSideCurves, List<Curve> topCurves)
        {
            BottomCurves = bottomCurves;
            LeftSideCurves = leftSideCurves;
            RightSideCurves = rightSideCurves;
            TopCurves = topCurves;
            BottomCurvesUnCut = Copy(bottomCurves);
            TopCurvesUnCut = Copy(topCurves);
        }

        /// <summary>
        /// A copy with lists of its own, so curves replaced in one model stay in the other.
        /// </summary>
        public ProfileCurveModel(ProfileCurveModel other)
        {
            BottomCurves = Copy(other.BottomCurves);
            LeftSideCurves = Copy(other.LeftSideCurves);
            RightSideCurves = Copy(other.RightSideCurves);
            TopCurves = Copy(other.TopCurves);
            BottomCurvesUnCut = Copy(other.BottomCurvesUnCut);
            TopCurvesUnCut = Copy(other.TopCurvesUnCut);
        }

        public List<Curve> BottomCurves { get; set; }

        public List<Curve> LeftSideCurves { get; set; }

        public List<Curve> RightSideCurves { get; set; }

        public List<Curve> TopCurves { get; set; }

        public List<Curve> BottomCurvesUnCut { get; set; }

        public List<Curve> TopCurvesUnCut { get; set; }

        /// <summary>
        /// Bottom, right side, top and left side curves, read from the lists each time so curves
        /// replaced in a list are seen.
        /// </summary>
        public List<Curve> AllCurves
        {
            get
            {
                return Lists().SelectMany(x => x).ToList();
            }
        }

        public int GetTotalCurveCount()
        {
            return Lists().Sum(x => x.Count);
        }

        /// <summary>
        /// The outline is a triangle: three straight sides, once sides that shrink to a point are
        /// left out.
        /// </summary>
        public bool IsTriangle()
        {
            List<Curve> sides = AllCurves.Where(x => x != null && x.Length > 1e-9).ToList();
            return sides.Count == 3 && sides.All(x => x is Line);
        }

        /// <summary>
        /// The curves as one loop, each starting where the one before ends, the way a profile's
        /// curve array runs: bottom left to right, right side up, top right to left, left side
        /// down.
        /// </summary>
        public List<Curve> GetAllCurvesInContiniousManerLikeInCurveArray()
        {
            var ordered = new List<Curve>();
            ordered.AddRange(BottomCurves ?? new List<Curve>());
            ordered.AddRange(RightSideCurves ?? new List<Curve>());
            ordered.AddRange(Enumerable.Reverse(TopCurves ?? new List<Curve>()));
            ordered.AddRange(Enumerable.Reverse(LeftSideCurves ?? new List<Curve>()));

            var result = new List<Curve>();
            foreach (Curve curve in ordered)
            {
                Curve next = curve;
                if (result.Count > 0)
                {
                    XYZ previousEnd = result[result.Count - 1].GetEndPoint(1);

                    if (previousEnd.DistanceTo(curve.GetEndPoint(1)) < previousEnd.DistanceTo(curve.GetEndPoint(0)))
                    {
                        next = curve.CreateReversed();
                    }
                }
                else if (ordered.Count > 1 && IsEndJoinedToNext(curve, ordered[1]) == false)
                {
                    next = curve.CreateReversed();
                }

                result.Add(next);
            }

            return result;
        }

        /// <summary>
        /// The point where the line from the point along the direction meets the top, the nearest
        /// when it meets more than one top curve; the point itself when it meets none.
        /// </summary>
        public XYZ IntersectWithTop(XYZ point, XYZ direction, bool includeUnCut)
        {
            var curves = new List<Curve>(TopCurves ?? new List<Curve>());
            if (includeUnCut && TopCurvesUnCut != null)
            {
                curves.AddRange(TopCurvesUnCut);
            }

            Line ray = Line.CreateUnbound(point, direction);
            XYZ nearest = null;
            foreach (Curve curve in curves)
            {
                if (curve.Intersect(ray, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null)
                {
                    continue;
                }

                for (int i = 0; i < results.Size; i++)
                {
                    XYZ hit = results.get_Item(i).XYZPoint;
                    if (nearest == null || hit.DistanceTo(point) < nearest.DistanceTo(point))
                    {
                        nearest = hit;
                    }
                }
            }

            return nearest ?? point;
        }

        /// <summary>
        /// Moves every curve of the model, the uncut edges included.
        /// </summary>
        public void ApplyTransform(Transform transform)
        {
            foreach (List<Curve> list in Lists().Concat(new[] { BottomCurvesUnCut, TopCurvesUnCut }.Where(x => x != null)))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i] = list[i].CreateTransformed(transform);
                }
            }
        }

        private IEnumerable<List<Curve>> Lists()
        {
            return new[] { BottomCurves, RightSideCurves, TopCurves, LeftSideCurves }.Where(x => x != null);
        }

        private static bool IsEndJoinedToNext(Curve curve, Curve next)
        {
            XYZ end = curve.GetEndPoint(1);
            double toNext = System.Math.Min(end.DistanceTo(next.GetEndPoint(0)), end.DistanceTo(next.GetEndPoint(1)));
            XYZ start = curve.GetEndPoint(0);
            double fromStart = System.Math.Min(start.DistanceTo(next.GetEndPoint(0)), start.DistanceTo(next.GetEndPoint(1)));
            return toNext <= fromStart;
        }

        private static List<Curve> Copy(List<Curve> curves)
        {
            return curves == null ? null : new List<Curve>(curves);
        }
    }
}
