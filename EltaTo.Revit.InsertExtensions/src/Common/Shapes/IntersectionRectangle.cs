/*
 * Models a four-cornered shape whose sides are stored as bound Revit lines, and tests whether a
 * line touches or lies within it. Both constructors reach MainInitilize, which stores the corners
 * and builds the four sides; IsIntersecting and Draw depend on those sides. IsIntersecting first
 * looks for any side the line meets. If none is met, IsInside extends the line in each direction
 * to tell a line lying wholly inside from one lying wholly outside. Calling MainInitilize again
 * replaces the corners and rebuilds every side.
 */
using EltaTo.Geometry;
using A = Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.InsertExtensions.Model.Trajectories;

namespace EltaTo.Revit.InsertExtensions.Common.Shapes
{
    public class IntersectionRectangle
    {
        A.Line top;
        A.Line left;
        A.Line bottom;
        A.Line right;

        /// <summary>
        /// The center is the point LineUtils.GetCenter returns for lengthCenterLine. Each half-axis
        /// runs from that center to end point 1 of its line, so both lines are expected to share
        /// the center. Example: center (0,0,0), length end (5,0,0) and width end (0,2,0) give
        /// LeftTop (-5,2), RightTop (5,2), LeftBottom (-5,-2) and RightBottom (5,-2).
        /// </summary>
        public IntersectionRectangle(A.Line lengthCenterLine, A.Line widthCenterLine)
        {
            A.XYZ center = LineUtils.GetCenter(lengthCenterLine);
            A.XYZ dirLength = lengthCenterLine.GetEndPoint(1) - center;
            A.XYZ dirWidth = widthCenterLine.GetEndPoint(1) - center;
            MainInitilize(center + dirWidth - dirLength, center + dirWidth + dirLength, center - dirWidth - dirLength, center - dirWidth + dirLength);
        }
        /// <summary>
        /// The corners are used as given, and the sides are built from them in the order top, left,
        /// bottom, right.
        /// </summary>
        public IntersectionRectangle(A.XYZ leftTop, A.XYZ rightTop, A.XYZ leftBottom, A.XYZ rightBottom)
        {
            MainInitilize(leftTop, rightTop, leftBottom, rightBottom);
        }

        public A.XYZ LeftTop { get; private set; }
        public A.XYZ RightTop { get; private set; }
        public A.XYZ LeftBottom { get; private set; }
        public A.XYZ RightBottom { get; private set; }
        /// <summary>
        /// A side result other than Disjoint counts as contact, including an overlap. When no side
        /// is touched, IsInside decides whether the line lies entirely within the rectangle.
        /// </summary>
        public bool IsIntersecting(A.Line line)
        {
            bool retVal = GetSideLines().Any(l => l.Intersect(line) != A.SetComparisonResult.Disjoint);
            if (!retVal)
            {
                retVal = IsInside(line);
            }
            return retVal;
        }

        private bool IsInside(A.Line line)
        {
            //rectangle top
            //
            //line left
            //                        lengthen to here
            //l -  -  -  -  -  -  -  -                          
            //                        o---------line-----------|
            //                                                 |
            //--------------- top----------| - - - - - - - - - -
            //                                                 o    line right
            //                                                 |
            //--------------- bottom------------------------
            //                                                 |
            //                                                 |

            //or opposite side...
            //                  center point
            //                            o
            //
            //                            |     lengthen to here
            //--------------- top------------------------
            //                  l                         |
            //     line left     l  - - - - - - - - - - - o
            //                    l                        |
            //                    |     line right         |
            //                    o                        |
            //                    |                        |
            //                    |                        |
            //--------------- bottom------------------------
            //                    |
            //                    |
            try
            {
                // First extends one end, as the diagram shows, and checks whether the extension
                // reaches a side. Only then is the other end extended and checked, so both
                // extended ends must reach the boundary for the line to count as inside. Any
                // exception from lengthening or intersecting makes the method return false.
                A.Line testLine = line.LengthenLine(0, 100);
                bool retVal = GetSideLines().Any(l => l.Intersect(testLine) != A.SetComparisonResult.Disjoint);
                if (retVal)
                {
                    testLine = line.LengthenLine(100, 0);
                    return GetSideLines().Any(l => l.Intersect(testLine) != A.SetComparisonResult.Disjoint);
                }
            }
            catch { }

            // Reached when the first extension meets no side or when an exception was thrown.
            return false;
        }

        /// <summary>
        /// Draws the four stored sides into doc through DrawUtils, so MainInitilize must already
        /// have run.
        /// </summary>
        public void Draw(A.Document doc)
        {
            DrawUtils.DrawLine(doc, top);
            DrawUtils.DrawLine(doc, left);
            DrawUtils.DrawLine(doc, bottom);
            DrawUtils.DrawLine(doc, right);
        }

        public void MainInitilize(A.XYZ leftTop, A.XYZ rightTop, A.XYZ leftBottom, A.XYZ rightBottom)
        {
            LeftTop = leftTop;
            RightTop = rightTop;
            LeftBottom = leftBottom;
            RightBottom = rightBottom;
            Initialize();
        }
        /// <summary>
        /// Line.CreateBound throws when two adjacent corners coincide, so a rectangle with zero
        /// width or zero length fails here.
        /// </summary>
        private void Initialize()
        {
            top = A.Line.CreateBound(RightTop, LeftTop);
            left = A.Line.CreateBound(LeftTop, LeftBottom);
            bottom = A.Line.CreateBound(LeftBottom, RightBottom);
            right = A.Line.CreateBound(RightBottom, RightTop);
        }

        /// <summary>
        /// Yields the stored sides lazily, so the Any calls above stop at the first side that meets
        /// the line.
        /// </summary>
        private IEnumerable<A.Line> GetSideLines()
        {
            yield return top;
            yield return left;
            yield return bottom;
            yield return right;
        }
    }
}
