using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Insertion;
using EltaTo.Revit.InsertExtensions.Insertion.Inserters;
using EltaTo.Revit.InsertExtensions.Intersections.Factories;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using Xunit;
using static Program.Tests._006.FramingModel;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace Program.Tests._006
{
    /// <summary>
    /// Details inserted by a rule through the inserter the factory picks for the host, at the
    /// points a layout gives.
    /// </summary>
    public class InserterTests
    {
        private readonly Document _doc = new Document();
        private readonly FamilySymbol _symbol;

        public InserterTests()
        {
            _symbol = new FamilySymbol(_doc) { Name = "Detail", Category = Category.GetCategory(_doc, BuiltInCategory.OST_StructConnections) };
        }

        /// <summary>Lays the details out at fixed points.</summary>
        private class PointsLayouter : IDetailsLayouter
        {
            private readonly XYZ[] _points;

            public PointsLayouter(params XYZ[] points) => _points = points;

            public IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, Line arrayLine) =>
                _points.Select(p => new PointDetailInsertion(p, false));

            public IEnumerable<Line> LayoutLines(Line layoutLine, Line arrayLine) => new Line[0];

            public IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine) => new DetailsLayout[0];

            public IEnumerable<PointDetailInsertion> LayoutPointsOnFace(Line locationLine, Line arrayLine, Location searchingDirection) =>
                LayoutPoints(locationLine, arrayLine);
        }

        private SDRule Rule(SmartDetailsTreeNodeType type, Location location)
        {
            var rule = new SDRule();
            rule.Identity.RuleType = type;
            rule.XAxis.Location = location;
            rule.DetailSettings.FamilySymbolId = _symbol.Id;
            return rule;
        }

        private List<DetailInsertion> Insert(Element host, SDRule rule, params XYZ[] points) =>
            DetailInserterFactory.Create(Host(host), new PointsLayouter(points), rule).InsertDetails(rule).ToList();

        private static PlanarFace Side(params XYZ[] corners)
        {
            var edges = corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % corners.Length])).ToList();
            XYZ normal = (corners[1] - corners[0]).CrossProduct(corners[3] - corners[0]).Normalize();
            return new PlanarFace(Plane.CreateByNormalAndOrigin(normal, corners[0]), new List<CurveLoop> { CurveLoop.Create(edges) });
        }

        /// <summary>The beam of the framing model with its four long faces (0.5 wide, 1 deep).</summary>
        private Element SolidBeam()
        {
            Element beam = Beam(_doc, XYZ.Zero, new XYZ(10, 0, 0));
            XYZ a = new XYZ(0, -0.25, -1), b = new XYZ(10, -0.25, -1), c = new XYZ(10, 0.25, -1), d = new XYZ(0, 0.25, -1);
            XYZ up = XYZ.BasisZ;
            beam.Geometry = new GeometryElement(new GeometryObject[]
            {
                new Solid(new Face[] { Side(a, b, b + up, a + up), Side(c, d, d + up, c + up), Side(d, c, b, a), Side(a + up, b + up, c + up, d + up) }, null, 5),
            });
            return beam;
        }

        [Fact]
        public void ASideRuleInsertsADetailOnTheHostFaceOnItsSideAlongTheHost()
        {
            Element beam = SolidBeam();

            var detail = (PointDetailInsertion)Assert.Single(Insert(beam, Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Left), new XYZ(4, 0, -0.5)));

            var instance = (FamilyInstance)detail.Detail;
            Assert.True(((LocationPoint)instance.Location).Point.IsAlmostEqualTo(new XYZ(4, 0.25, -0.5)));
            Assert.True(instance.HandOrientation.IsAlmostEqualTo(XYZ.BasisX));
            Assert.Equal(_symbol.Id, instance.GetTypeId());
            Assert.Equal(beam.Id, detail.HostElementId);
        }

        [Fact]
        public void AHostWithoutFacesTakesNoDetail()
        {
            Element beam = Beam(_doc, XYZ.Zero, new XYZ(10, 0, 0));

            Assert.Empty(Insert(beam, Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Left), new XYZ(4, 0, -0.5)));
            Assert.Empty(new FilteredElementCollector(_doc).OfClass(typeof(FamilyInstance)).ToElements().Where(e => e.Id != beam.Id));
        }

        [Fact]
        public void ASplitRuleBreaksThePipeAtThePointsAndJoinsThePiecesWithFittingsOfItsType()
        {
            var pipe = new Pipe(_doc)
            {
                Category = Category.GetCategory(_doc, BuiltInCategory.OST_PipeCurves),
                Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))),
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, -0.1, -0.1), Max = new XYZ(10, 0.1, 0.1) },
            };
            SDRule rule = Rule(SmartDetailsTreeNodeType.PointHeightRules, Location.Top);
            rule.IsSplitRule = true;

            var fittings = Insert(pipe, rule, new XYZ(3, 0, 0.1), new XYZ(7, 0, 0)).Select(d => (FamilyInstance)d.Detail).ToList();

            Assert.Equal(new[] { 3.0, 7.0 }, fittings.Select(f => ((LocationPoint)f.Location).Point.X));
            Assert.All(fittings, f => Assert.Equal(_symbol.Id, f.GetTypeId()));
            var pieces = new FilteredElementCollector(_doc).OfClass(typeof(Pipe)).Cast<Pipe>()
                .Select(p => ((LocationCurve)p.Location).Curve).Select(c => (c.GetEndPoint(0).X, c.GetEndPoint(1).X)).OrderBy(x => x.Item1);
            Assert.Equal(new[] { (0.0, 3.0), (3.0, 7.0), (7.0, 10.0) }, pieces);
        }

        [Fact]
        public void WallJoinsWithoutGapKeepTheWallMetAtTheEndAndWithGapTheOneApart()
        {
            Wall Wall(XYZ start, XYZ end) => new Wall(_doc)
            {
                Category = Category.GetCategory(_doc, BuiltInCategory.OST_Walls),
                Location = new LocationCurve(Line.CreateBound(start, end)),
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(start.X - 0.25, start.Y - 0.25, 0), Max = new XYZ(end.X + 0.25, end.Y + 0.25, 10) },
            };
            Wall host = Wall(XYZ.Zero, new XYZ(10, 0, 0));
            var met = new ConnectionData { Point = new XYZ(10, 0, 0), ConnectToElementId = Wall(new XYZ(10, 0, 0), new XYZ(10, 8, 0)).Id.Value };
            var apart = new ConnectionData { Point = new XYZ(10, 0, 0), ConnectToElementId = Wall(new XYZ(10.5, 0, 0), new XYZ(10.5, 8, 0)).Id.Value };
            var settings = new ConnTypeSettings { ConnectionType = ConnectionType.WallJoins, LtJoinsConnectionSubtypeFilter = LTJoinsConnectionSubtype.WithoutGap };
            var rule = new WallJoinsConnectionsEnforceConnectionSubtypeRule(Host(host), ConnectionDirection.LConnection);

            Assert.Equal(new[] { met }, rule.EnsureWallJoinsConnectionSubtype(new List<ConnectionData> { met, apart }, settings));
            settings.LtJoinsConnectionSubtypeFilter = LTJoinsConnectionSubtype.WithGap;
            Assert.Equal(new[] { apart }, rule.EnsureWallJoinsConnectionSubtype(new List<ConnectionData> { met, apart }, settings));
        }
    }
}
