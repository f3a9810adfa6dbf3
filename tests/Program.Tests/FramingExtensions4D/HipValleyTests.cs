/*
 * Checks how a roof's geometry is read into hip, valley and ridge members. Roofs are built from
 * planar faces. RoofAnalyzer, given the roof as a host model, finds the edges that two faces share
 * when AnalyzeLayerFacesForBeamTypes runs, and lists each in RoofEdgeBeams as a ridge, hip or
 * valley. Analyzers also come from a face picked on a neighbouring roof or from the roofs in the
 * selection. An inserted-beam record and a host parameter provider read back from these analyzers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.GeometryAnalyzer.HostModel;
using EltaTo.ElementExtentions;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Selection.RoofsProviders;
using EltaTo.SplitExtentions.Utilities;
using Autodesk.Revit.UI;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>Hips, valleys and ridges found where two roof faces meet, recorded and marked as the insertion does.</summary>
    public class HipValleyTests
    {
        private readonly Document doc = new Document();

        /// <summary>
        /// Builds and analyzes in one step; RoofEdgeBeams is read only after
        /// AnalyzeLayerFacesForBeamTypes has run, as every test here does.
        /// </summary>
        private RoofAnalyzer Analyzed(params PlanarFace[] faces)
        {
            var roof = new RoofBase(doc) { Category = Category.GetCategory(doc, BuiltInCategory.OST_Roofs) };
            roof.Geometry = new GeometryElement(new GeometryObject[] { new Solid(faces, null, 1) });
            var analyzer = new RoofAnalyzer(new HostM(roof, null, null));
            analyzer.AnalyzeLayerFacesForBeamTypes();
            return analyzer;
        }

        /// <summary>
        /// Builds the roof without analyzing it, for the providers that make their own analyzers.
        /// </summary>
        private RoofBase Roof(params PlanarFace[] faces)
        {
            var roof = new RoofBase(doc) { Category = Category.GetCategory(doc, BuiltInCategory.OST_Roofs) };
            roof.Geometry = new GeometryElement(new GeometryObject[] { new Solid(faces, null, 1) });
            return roof;
        }

        /// <summary>
        /// The corners must be given in order around the face; the modulo closes the loop from the
        /// last corner back to the first.
        /// </summary>
        private static PlanarFace Face(params XYZ[] corners)
        {
            var edges = corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % corners.Length])).ToList();
            // The normal follows the corner order by the right-hand rule: for the south face,
            // (12,0,0) × (12,4,3) = (0,-36,48), which normalizes to (0,-0.6,0.8), pointing up and
            // out to the south.
            XYZ normal = (corners[1] - corners[0]).CrossProduct(corners[2] - corners[0]).Normalize();
            return new PlanarFace(Plane.CreateByNormalAndOrigin(normal, corners[0]), new List<CurveLoop> { CurveLoop.Create(edges) });
        }

        [Fact]
        public void A_gable_gets_one_ridge_recorded_with_the_slope_on_each_side()
        {
            var south = Face(new XYZ(0, 0, 0), new XYZ(12, 0, 0), new XYZ(12, 4, 3), new XYZ(0, 4, 3));
            var north = Face(new XYZ(12, 8, 0), new XYZ(0, 8, 0), new XYZ(0, 4, 3), new XYZ(12, 4, 3));
            // The flat face at z -0.5 touches no slope edge, so it adds no member.
            var eaves = Face(new XYZ(0, 0, -0.5), new XYZ(0, 8, -0.5), new XYZ(12, 8, -0.5), new XYZ(12, 0, -0.5));
            var analyzer = Analyzed(south, north, eaves);

            var ridge = analyzer.RoofEdgeBeams.Single();
            // The record is built from the found ridge, and its beam type and face guids come from
            // that ridge.
            var record = new HipValleyBeamInsertedData("beam", ridge, HipValleyBeamInsertedPossition.SingleCenter);

            Assert.Equal(RoofBeamType.Ridge, record.BeamType);
            Assert.Equal(3, ridge.LC.GetEndPoint(0).Z, 6);
            // Looking along the ridge, the left face is north (+y) when the ridge runs towards +x,
            // and south otherwise.
            var left = ridge.LC.GetEndPoint(1).X > ridge.LC.GetEndPoint(0).X ? north : south;
            // The left face guid leads back, through the host model's faces, to the very face
            // built here.
            Assert.Same(left, analyzer.HostModel.HostAllFaces.Single(f => f.Guid == record.LeftFaceGuid).FaceI.F);
            Assert.NotEqual(record.LeftFaceGuid, record.RightFaceGuid);
            Assert.Equal(Math.Atan2(3, 4), ridge.GetRoofSlope(), 6);
        }

        [Fact]
        public void Two_slopes_rising_away_from_their_common_edge_meet_in_a_valley_and_falling_away_in_a_hip()
        {
            var top = new XYZ(4, 4, 2);
            // The hip faces' free corners lie at z 0, below the shared edge that runs from the
            // origin up to top.
            var hip = Analyzed(Face(XYZ.Zero, new XYZ(4, 0, 0), top), Face(XYZ.Zero, top, new XYZ(0, 4, 0))).RoofEdgeBeams.Single();
            // The valley faces' free corners lie at z 2, above the shared edge; the valley runs
            // from the low origin up to top.
            var valley = Analyzed(Face(XYZ.Zero, top, new XYZ(0, 4, 2)), Face(XYZ.Zero, new XYZ(4, 0, 2), top)).RoofEdgeBeams.Single();

            Assert.Equal(RoofBeamType.Hip, hip.RoofbeamType);
            Assert.Equal(RoofBeamType.Valley, valley.RoofbeamType);
            Assert.True(valley.LC.GetEndPoint(0).IsAlmostEqualTo(XYZ.Zero));
            Assert.True(valley.LC.GetEndPoint(1).IsAlmostEqualTo(top));
        }

        [Fact]
        public void The_roof_mark_is_copied_to_the_members_sort_mark_and_a_blank_mark_to_nothing()
        {
            var analyzer = Analyzed(Face(XYZ.Zero, new XYZ(4, 0, 0), new XYZ(4, 4, 2)), Face(XYZ.Zero, new XYZ(4, 4, 2), new XYZ(0, 4, 0)));
            var member = new FamilyInstance(doc);
            var sortMark = member.AddParameter(new ExternalDefinition("FM HostMemberSortMark", SpecTypeId.String.Text, Guid.NewGuid()), StorageType.String);

            // While the roof has no mark, the provider gives no parameter pairs.
            Assert.Empty(new HipValleyParamsProvider().Provide(analyzer));

            analyzer.HostModel.HostElement.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set("R-2");
            // Each pair holds a parameter provider and the value it writes; applying them to the
            // member copies the roof's mark into its sort mark parameter.
            new HipValleyParamsProvider().Provide(analyzer).ForEach(x => x.P.ParameterProvider.SetValue(member, x.Value));

            Assert.Equal("R-2", sortMark.AsString());
        }

        [Fact]
        public void A_roof_taken_with_the_face_picked_on_the_roof_it_meets_finds_the_hip_between_them_and_nothing_without_a_shared_edge()
        {
            var top = new XYZ(4, 4, 2);
            var roofA = Roof(Face(XYZ.Zero, new XYZ(4, 0, 0), top));
            var roofB = Roof(Face(XYZ.Zero, top, new XYZ(0, 4, 0)));
            var far = Roof(Face(new XYZ(20, 0, 0), new XYZ(24, 0, 0), new XYZ(24, 4, 2)));
            var provider = new ConnectedRoofsAnalyzerProvider(new DocumentContainer());
            // Builds the split host for roof with its selected face set to the single face of
            // other.
            HostSplitM With(RoofBase roof, RoofBase other) =>
                HostSplitM.Create(new DocumentContainer(), roof, new FaceInfo(other.Geometry.OfType<Solid>().Single().Faces.Cast<Face>().Single(), other, null),
                    null, null, null, LayerType.Top, hostCanBeSplit: false);

            // The analyzer is built for roofA, the roof the host was made for, and it finds the
            // edge shared with roofB as a hip.
            var analyzer = provider.Provide(With(roofA, roofB));

            Assert.Equal(RoofBeamType.Hip, analyzer.RoofEdgeBeams.Single().RoofbeamType);
            Assert.Same(roofA, analyzer.HostModel.HostElement);
            // A picked roof with no shared edge gives null instead of an analyzer.
            Assert.Null(provider.Provide(With(roofA, far)));
        }

        [Fact]
        public void Roofs_selected_in_the_model_are_read_whole_one_analyzer_a_roof()
        {
            var gable = Roof(Face(new XYZ(0, 0, 0), new XYZ(12, 0, 0), new XYZ(12, 4, 3), new XYZ(0, 4, 3)),
                Face(new XYZ(12, 8, 0), new XYZ(0, 8, 0), new XYZ(0, 4, 3), new XYZ(12, 4, 3)));
            var shed = Roof(Face(new XYZ(20, 0, 0), new XYZ(24, 0, 0), new XYZ(24, 4, 2)));
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            // The selection holds two roofs and a family instance that is not a roof.
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { gable.Id, shed.Id, new FamilyInstance(doc).Id });

            // Only the roofs give analyzers, in selection order; their edges are found by the
            // following line.
            var analyzers = HostSplitMUtils.GetRoofAnalyzerOrPromptToSelectIncludindLinked(uiApp, true);
            analyzers.ForEach(x => x.AnalyzeLayerFacesForBeamTypes());

            // HostModel.Guid is the roof's UniqueId.
            Assert.Equal(new[] { gable.UniqueId, shed.UniqueId }, analyzers.Select(x => x.HostModel.Guid));
            // Roofs taken whole from the selection carry no selected face.
            Assert.All(analyzers, x => Assert.Null(((HostSplitM)x.SelectedHostInUiWhichLeadedToFormingThisObject.Single()).HostModel.SelectedFace));
            Assert.Equal(RoofBeamType.Ridge, analyzers[0].RoofEdgeBeams.Single().RoofbeamType);
            // The shed has a single face, so there is no shared edge and no member.
            Assert.Empty(analyzers[1].RoofEdgeBeams);
        }
    }
}
