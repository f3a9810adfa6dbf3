/*
 * Checks how details are inserted: DetailInserterFactory picks an inserter for the host element,
 * and a test Layouter hands that inserter fixed points or lines. Hosts are beams with a box solid,
 * pipes padded 0.1 ft around their line, a fabrication part and walls. Every rule points at one
 * detail symbol. The tests check where each detail lands, which way it faces, which element hosts
 * it, how a split rule cuts a pipe, the hanger tool setting, fabrication hanger services, strut
 * rounding and wall-join subtypes.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Insertion;
using EltaTo.Revit.InsertExtensions.Insertion.Fabrication;
using EltaTo.Revit.InsertExtensions.Insertion.Inserters;
using EltaTo.Revit.InsertExtensions.Intersections.Factories;
using EltaTo.Revit.InsertExtensions.Intersections.Validators;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using Xunit;
using static Program.Tests.InsertExtensions.FramingModel;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace Program.Tests.InsertExtensions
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
            // Every rule made by Rule uses this symbol's id, so inserted details can be matched to
            // it by type id.
            _symbol = new FamilySymbol(_doc) { Name = "Detail", Category = Category.GetCategory(_doc, BuiltInCategory.OST_StructConnections) };
        }

        /// <summary>Lays the details out as given.</summary>
        private class Layouter : IDetailsLayouter
        {
            private readonly PointDetailInsertion[] _insertions;
            private readonly Line[] _lines;

            /// <summary>
            /// The two params constructors each set only their own array and leave the other null.
            /// A PointDetailInsertion argument picks this overload and a Line argument picks the
            /// next one.
            /// </summary>
            public Layouter(params PointDetailInsertion[] insertions) => _insertions = insertions;

            public Layouter(params Line[] lines) => _lines = lines;

            public IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, Line arrayLine) => _insertions;

            public IEnumerable<Line> LayoutLines(Line layoutLine, Line arrayLine) => _lines;

            /// <summary>
            /// Always empty: no test relies on detail layouts.
            /// </summary>
            public IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine) => new DetailsLayout[0];

            /// <summary>
            /// The searching direction is ignored, so points laid out on a face are the same ones
            /// given to the constructor.
            /// </summary>
            public IEnumerable<PointDetailInsertion> LayoutPointsOnFace(Line locationLine, Line arrayLine, Location searchingDirection) => _insertions;
        }

        private SDRule Rule(SmartDetailsTreeNodeType type, Location location)
        {
            var rule = new SDRule();
            rule.Identity.RuleType = type;
            rule.XAxis.Location = location;
            rule.DetailSettings.FamilySymbolId = _symbol.Id;
            return rule;
        }

        /// <summary>
        /// Wraps each plain point as a PointDetailInsertion with false as the second argument, then
        /// inserts through the overload below.
        /// </summary>
        private List<DetailInsertion> Insert(Element host, SDRule rule, params XYZ[] points) =>
            Insert(host, rule, points.Select(p => new PointDetailInsertion(p, false)).ToArray());

        /// <summary>
        /// ToList enumerates the inserted details once, so the details are in the document before
        /// the asserts read it.
        /// </summary>
        private List<DetailInsertion> Insert(Element host, SDRule rule, params PointDetailInsertion[] insertions) =>
            DetailInserterFactory.Create(Host(host), new Layouter(insertions), rule).InsertDetails(rule).ToList();

        /// <summary>The box as a solid of six faces, their normals outward.</summary>
        private static GeometryElement Box(XYZ min, XYZ max)
        {
            // Each character of the three-character corner code picks min ('0') or max for X, Y
            // and Z in turn; for example, "101" gives (max.X, min.Y, max.Z).
            XYZ P(string corner) => new XYZ(corner[0] == '0' ? min.X : max.X, corner[1] == '0' ? min.Y : max.Y, corner[2] == '0' ? min.Z : max.Z);
            PlanarFace Face(params string[] corners)
            {
                XYZ[] points = corners.Select(P).ToArray();
                // Index (i+1) % Length joins the last corner back to the first, so the four edges
                // close the loop.
                var edges = points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Length])).ToList();
                // The normal is the cross product of the edges from the first corner to the second
                // and fourth. For "000","001","011","010" that is (0,0,dz)×(0,dy,0) =
                // (-dz·dy,0,0), so it points along -X, out of the min-X face.
                XYZ normal = (points[1] - points[0]).CrossProduct(points[3] - points[0]).Normalize();
                return new PlanarFace(Plane.CreateByNormalAndOrigin(normal, points[0]), new List<CurveLoop> { CurveLoop.Create(edges) });
            }
            // In order, the faces are -X, +X, -Y, +Y, -Z and +Z, and the corners of each are
            // ordered so that the normal above points outward.
            var faces = new Face[]
            {
                Face("000", "001", "011", "010"), Face("100", "110", "111", "101"), Face("000", "100", "101", "001"),
                Face("010", "011", "111", "110"), Face("000", "010", "110", "100"), Face("001", "101", "111", "011"),
            };
            XYZ size = max - min;
            // The volume passed is the box's width × depth × height.
            return new GeometryElement(new GeometryObject[] { new Solid(faces, null, size.X * size.Y * size.Z) });
        }

        /// <summary>A beam of the framing model along X with its faces (0.5 wide, 1 deep).</summary>
        private Element SolidBeam(double from = 0, double to = 10)
        {
            Element beam = Beam(_doc, new XYZ(from, 0, 0), new XYZ(to, 0, 0));
            // The solid matches the bounding box Beam gives the element: Y from -0.25 to 0.25, Z
            // from -1 to 0.
            beam.Geometry = Box(new XYZ(from, -0.25, -1), new XYZ(to, 0.25, 0));
            return beam;
        }

        private Pipe NewPipe(XYZ start, XYZ end)
        {
            // The pipe's box is padded 0.1 ft on every side of its line, so a pipe along an axis
            // gets faces 0.1 ft off it.
            XYZ min = new XYZ(System.Math.Min(start.X, end.X) - 0.1, System.Math.Min(start.Y, end.Y) - 0.1, System.Math.Min(start.Z, end.Z) - 0.1);
            XYZ max = new XYZ(System.Math.Max(start.X, end.X) + 0.1, System.Math.Max(start.Y, end.Y) + 0.1, System.Math.Max(start.Z, end.Z) + 0.1);
            return new Pipe(_doc)
            {
                Category = Category.GetCategory(_doc, BuiltInCategory.OST_PipeCurves),
                Location = new LocationCurve(Line.CreateBound(start, end)),
                BoundingBox = new BoundingBoxXYZ { Min = min, Max = max },
                Geometry = Box(min, max),
            };
        }

        [Fact]
        public void ASideRuleInsertsADetailOnTheHostFaceOnItsSideAlongTheHost()
        {
            Element beam = SolidBeam();

            // The point lies on the beam's centre plane at mid-depth. A Left side rule moves it
            // onto the +Y face at Y=0.25.
            var detail = (PointDetailInsertion)Assert.Single(Insert(beam, Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Left), new XYZ(4, 0, -0.5)));

            var instance = (FamilyInstance)detail.Detail;
            Assert.True(((LocationPoint)instance.Location).Point.IsAlmostEqualTo(new XYZ(4, 0.25, -0.5)));
            // The detail's hand points along the host (+X).
            Assert.True(instance.HandOrientation.IsAlmostEqualTo(XYZ.BasisX));
            Assert.Equal(_symbol.Id, instance.GetTypeId());
            Assert.Equal(beam.Id, detail.HostElementId);
        }

        [Fact]
        public void ALineRuleLaysTheDetailOnTheHostFaceOnItsSideAlongTheLayoutLine()
        {
            Element beam = SolidBeam();
            SDRule rule = Rule(SmartDetailsTreeNodeType.HorizontalLineSideRules, Location.Left);
            var layout = Line.CreateBound(new XYZ(2, 0, -0.5), new XYZ(8, 0, -0.5));

            // A line rule gives a curve-based detail whose location line is the layout line moved
            // onto the side face.
            var detail = Assert.Single(DetailInserterFactory.Create(Host(beam), new Layouter(layout), rule).InsertDetails(rule)).Detail;

            var line = (Line)((LocationCurve)detail.Location).Curve;
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(2, 0.25, -0.5)));
            Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(8, 0.25, -0.5)));
        }

        [Fact]
        public void ASystemOfBeamsInLineHostsEachDetailOnTheBeamItStandsOn()
        {
            // Two beams placed end to end, meeting at X=10.
            Element first = SolidBeam(0, 10), second = SolidBeam(10, 20);
            var system = new ElementHostSystem(new[] { Host(first), Host(second) });
            // The system inserter is built directly, not through the factory, and is given both
            // points.
            var inserter = new SystemDetailInserter(system, new Layouter(new PointDetailInsertion(new XYZ(4, 0, -0.5), false), new PointDetailInsertion(new XYZ(15, 0, -0.5), false)));

            var details = inserter.InsertDetails(Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Right)).Cast<PointDetailInsertion>().ToList();

            // The point at X=4 goes to the first beam and the one at X=15 to the second, in that
            // order. The Right side puts the second on the -Y face at Y=-0.25.
            Assert.Equal(new[] { first.Id, second.Id }, details.Select(d => d.HostElementId));
            Assert.True(((LocationPoint)details[1].Detail.Location).Point.IsAlmostEqualTo(new XYZ(15, -0.25, -0.5)));
        }

        [Fact]
        public void AHostWithoutFacesTakesNoDetail()
        {
            // No Geometry is set here, so this beam has no faces to place a detail on.
            Element beam = Beam(_doc, XYZ.Zero, new XYZ(10, 0, 0));

            Assert.Empty(Insert(beam, Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Left), new XYZ(4, 0, -0.5)));
            // Apart from the beam, no FamilyInstance was added to the document.
            Assert.DoesNotContain(new FilteredElementCollector(_doc).OfClass(typeof(FamilyInstance)).ToElements(), e => e.Id != beam.Id);
        }

        [Fact]
        public void ASplitRuleBreaksThePipeAtThePointsAndJoinsThePiecesWithFittingsOfItsType()
        {
            Pipe pipe = NewPipe(XYZ.Zero, new XYZ(10, 0, 0));
            // The split flag makes the rule cut the pipe instead of hanging a detail on it.
            SDRule rule = Rule(SmartDetailsTreeNodeType.PointHeightRules, Location.Top);
            rule.IsSplitRule = true;

            // The first point sits 0.1 ft above the pipe's axis and the second on it; only their X
            // values are checked below.
            var fittings = Insert(pipe, rule, new XYZ(3, 0, 0.1), new XYZ(7, 0, 0)).Select(d => (FamilyInstance)d.Detail).ToList();

            Assert.Equal(new[] { 3.0, 7.0 }, fittings.Select(f => ((LocationPoint)f.Location).Point.X));
            Assert.All(fittings, f => Assert.Equal(_symbol.Id, f.GetTypeId()));
            // Exactly three pipes remain in the document. Sorted by start X they cover 0–3, 3–7
            // and 7–10, so the cuts fall at the two points.
            var pieces = new FilteredElementCollector(_doc).OfClass(typeof(Pipe)).Cast<Pipe>()
                .Select(p => ((LocationCurve)p.Location).Curve).Select(c => (c.GetEndPoint(0).X, c.GetEndPoint(1).X)).OrderBy(x => x.Item1);
            Assert.Equal(new[] { (0.0, 3.0), (3.0, 7.0), (7.0, 10.0) }, pieces);
        }

        [Fact]
        public void OnAnUprightPipeADetailStandsOnTheSideThatLetsItFaceTheConnectedElement()
        {
            // An upright pipe along Z from 0 to 10 ft; its box faces lie 0.1 ft off the axis.
            Pipe pipe = NewPipe(XYZ.Zero, new XYZ(0, 0, 10));
            SDRule rule = Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Left);
            var insertion = new PointDetailInsertion(new XYZ(0, 0, 5), false)
            {
                PlaceOnHostSideValidator = new ConnectedElementToSideInsertFaceValidator(XYZ.BasisX, rule, XYZ.BasisX),
            };

            // One detail results, placed on the +Y face at Y=0.1, with its hand along the pipe
            // (+Z) and its facing along +X.
            var detail = (FamilyInstance)Assert.Single(Insert(pipe, rule, insertion)).Detail;

            Assert.True(((LocationPoint)detail.Location).Point.IsAlmostEqualTo(new XYZ(0, 0.1, 5)));
            Assert.True(detail.HandOrientation.IsAlmostEqualTo(XYZ.BasisZ));
            Assert.True(detail.FacingOrientation.IsAlmostEqualTo(XYZ.BasisX));
        }

        [Fact]
        public void TheHangerToolLeavesTopAndBottomConnectionsOfAnUprightPipeOut()
        {
            Pipe pipe = NewPipe(XYZ.Zero, new XYZ(0, 0, 10));
            SDRule rule = Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Top);
            // Vertical connection type; below, the hanger tool gives no detail for it on this
            // upright pipe.
            rule.ConnTypeSettings.ConnectionType = ConnectionType.Vertical;

            // The tool type is a static global, so finally restores the default even when the
            // assert fails, and later tests keep seeing SmartDetails.
            SmartDetailsGlobalSettings.SmartDetailsToolType = SmartDetailsToolType.MepHangers;
            try
            {
                Assert.Empty(Insert(pipe, rule, new XYZ(0, 0, 5)));
            }
            finally
            {
                SmartDetailsGlobalSettings.SmartDetailsToolType = SmartDetailsToolType.SmartDetails;
            }
            // Under the default tool the same rule and point insert one detail.
            Assert.Single(Insert(pipe, rule, new XYZ(0, 0, 5)));
        }

        [Fact]
        public void AHangerOnAFabricationPartComesFromTheButtonOfItsOwnServiceAtThePoint()
        {
            var part = new FabricationPart(_doc)
            {
                ServiceId = 2,
                Category = Category.GetCategory(_doc, BuiltInCategory.OST_FabricationDuctwork),
                Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))),
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, -0.5, -0.5), Max = new XYZ(10, 0.5, 0.5) },
            };
            // Two connectors, one at each end of the part's line.
            part.ConnectorManager.Connectors.Insert(new Connector { Origin = XYZ.Zero, Owner = part });
            part.ConnectorManager.Connectors.Insert(new Connector { Origin = new XYZ(10, 0, 0), Owner = part });
            // Both services' hanger buttons hold this same part type, so only the service id tells
            // them apart.
            var hangerType = new FabricationPartType(_doc);
            FabricationService Service(int id)
            {
                var button = new FabricationServiceButton { ServiceId = id, IsAHanger = true };
                button.PartTypes.Add(hangerType);
                var service = new FabricationService { ServiceId = id };
                service.Palettes.Add(new List<FabricationServiceButton> { button });
                return service;
            }
            // Service 1 comes first, yet the part's own service (2) must be the one used.
            FabricationConfiguration.GetFabricationConfiguration(_doc).Services.AddRange(new[] { Service(1), Service(2) });
            SDRule rule = Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Bottom);
            // The rule points at the fabrication part type instead of the family symbol.
            rule.DetailSettings.FamilySymbolId = hangerType.Id;

            var hanger = (FabricationPart)Assert.Single(Insert(part, rule, new XYZ(4, 0.2, 0))).Detail;

            Assert.Equal(2, hanger.ServiceId);
            Assert.Equal(part.Id, hanger.GetHostedInfo().HostId);
            // The point given at Y=0.2 is placed at (4,0,0) on the part's line.
            Assert.True(((LocationPoint)hanger.Location).Point.IsAlmostEqualTo(new XYZ(4, 0, 0)));
        }

        [Fact]
        public void AHangerWhoseStrutIsAlreadyAMultipleOfTheIncrementKeepsItsRodsWhereTheyAre()
        {
            // A strut of 2 ft on an increment of 2 in.
            var hanger = new FabricationPart(_doc);
            hanger.AncillaryUsages.Add(new FabricationAncillaryUsage { Type = FabricationAncillaryType.StrutLength, UsageType = FabricationAncillaryUsageType.Strut, Length = 2 });
            // The increment is 1/6 ft (2 in), and 2 ft / (1/6 ft) = 12, a whole number of
            // increments, so no rounding is needed.
            hanger.AddParameter(new InternalDefinition("Unistrut Increment", SpecTypeId.Length), StorageType.Double).Set(1.0 / 6);
            hanger.HostedInfo.BearerCenterline = Line.CreateBound(XYZ.Zero, new XYZ(2, 0, 0));
            // The two rods sit at the ends of the 2 ft bearer centreline.
            hanger.RodInfo.AddRod(XYZ.Zero, 1);
            hanger.RodInfo.AddRod(new XYZ(2, 0, 0), 1);

            new FabricationParameterSetter().SetParameters(hanger);

            Assert.Equal(new[] { 0.0, 2.0 }, new[] { hanger.RodInfo.GetRodEndPosition(0).X, hanger.RodInfo.GetRodEndPosition(1).X });
        }

        [Fact]
        public void WallJoinsWithoutGapKeepTheWallMetAtTheEndAndWithGapTheOneApart()
        {
            // Builds a wall with a bounding box padded 0.25 ft in plan, from Z=0 to Z=10.
            Wall Wall(XYZ start, XYZ end) => new Wall(_doc)
            {
                Category = Category.GetCategory(_doc, BuiltInCategory.OST_Walls),
                Location = new LocationCurve(Line.CreateBound(start, end)),
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(start.X - 0.25, start.Y - 0.25, 0), Max = new XYZ(end.X + 0.25, end.Y + 0.25, 10) },
            };
            Wall host = Wall(XYZ.Zero, new XYZ(10, 0, 0));
            // This wall starts right at the host's end; the next one starts 0.5 ft past it,
            // leaving a gap.
            var met = new ConnectionData { Point = new XYZ(10, 0, 0), ConnectToElementId = Wall(new XYZ(10, 0, 0), new XYZ(10, 8, 0)).Id.Value };
            var apart = new ConnectionData { Point = new XYZ(10, 0, 0), ConnectToElementId = Wall(new XYZ(10.5, 0, 0), new XYZ(10.5, 8, 0)).Id.Value };
            var settings = new ConnTypeSettings { ConnectionType = ConnectionType.WallJoins, LtJoinsConnectionSubtypeFilter = LTJoinsConnectionSubtype.WithoutGap };
            var rule = new WallJoinsConnectionsEnforceConnectionSubtypeRule(Host(host), ConnectionDirection.LConnection);

            // WithoutGap keeps only the wall that is met at the end, and WithGap keeps only the
            // one apart. Both calls return the same ConnectionData instances that were passed in.
            Assert.Equal(new[] { met }, rule.EnsureWallJoinsConnectionSubtype(new List<ConnectionData> { met, apart }, settings));
            settings.LtJoinsConnectionSubtypeFilter = LTJoinsConnectionSubtype.WithGap;
            Assert.Equal(new[] { apart }, rule.EnsureWallJoinsConnectionSubtype(new List<ConnectionData> { met, apart }, settings));
        }
    }
}
