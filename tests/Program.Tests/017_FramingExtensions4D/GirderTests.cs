using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
using Xunit;

namespace Program.Tests._017
{
    /// <summary>The plane a girder is inserted in, found from the two rafters it spans.</summary>
    public class GirderTests
    {
        private readonly Document doc = new Document();

        private FamilyInstance Rafter(XYZ start, XYZ end) => new FamilyInstance(doc) { Location = new LocationCurve(Line.CreateBound(start, end)) };

        [Fact]
        public void Two_rafters_of_one_slope_give_the_girder_the_slope_plane_between_them()
        {
            var from = new GirderSideBeam { Beams = new List<Element> { Rafter(XYZ.Zero, new XYZ(0, 2, 1.5)), Rafter(new XYZ(0, 2, 1.5), new XYZ(0, 4, 3)) } };
            var to = new GirderSideBeam { Beams = new List<Element> { Rafter(new XYZ(6, 0, 0), new XYZ(6, 4, 3)) } };

            var datum = new GirderPlaneDatumProvider(new DocumentContainer()).Provide(new GirderSideBeams { FromBeam = from, ToBeam = to });

            Assert.Equal(Math.Atan2(3, 4), datum.SlopeAngle, 6);
            Assert.True(datum.P.Origin.IsAlmostEqualTo(new XYZ(3, 2, 1.5)));
            Assert.True(datum.FV.BottomToTop.IsAlmostEqualTo(new XYZ(0, 0.8, 0.6)));
            Assert.Equal(0, datum.P.Normal.DotProduct(new XYZ(0, 4, 3)), 6);
            Assert.Equal(0, datum.P.Normal.DotProduct(XYZ.BasisX), 6);
        }
    }
}
