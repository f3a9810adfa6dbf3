/*
 * Checks LineComparer. Two bound lines count as equal only when their end points match in the same
 * order, and equal lines share a hash. An unbound line hashes to its own GetHashCode, throws when
 * compared with a bound line, and equals itself.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using Xunit;

namespace Program.Tests.Geometry
{
    public class LineComparerTests
    {
        private static Line L(double x1, double y1, double x2, double y2) =>
            Line.CreateBound(new XYZ(x1, y1, 0), new XYZ(x2, y2, 0));

        [Fact]
        public void LinesWithTheSameEndPointsMatchAndShareAHash()
        {
            var comparer = new LineComparer();
            Line a = L(0, 0, 10, 0);
            Line same = L(0, 0, 10, 0);
            Line reversed = L(10, 0, 0, 0);

            Assert.True(comparer.Equals(a, same));
            Assert.Equal(comparer.GetHashCode(a), comparer.GetHashCode(same));
            Assert.False(comparer.Equals(a, reversed));
            // Worked out: a and same form one entry, and reversed and its copy form the other, so
            // Distinct leaves 2.
            Assert.Equal(2, new[] { a, same, reversed, L(10, 0, 0, 0) }.Distinct(comparer).Count());
        }

        [Fact]
        public void UnboundLineHashesByInstanceButCannotBeCompared()
        {
            var comparer = new LineComparer();
            Line unbound = Line.CreateUnbound(XYZ.Zero, XYZ.BasisX);

            Assert.Equal(unbound.GetHashCode(), comparer.GetHashCode(unbound));
            Assert.ThrowsAny<System.Exception>(() => comparer.Equals(unbound, L(0, 0, 1, 0)));
            // Comparing the unbound line with itself returns true, unlike comparing it with a
            // bound line.
            Assert.True(comparer.Equals(unbound, unbound));
        }
    }
}
