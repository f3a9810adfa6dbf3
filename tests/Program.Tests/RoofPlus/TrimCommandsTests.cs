using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The commands that trim or extend members of a framed roof.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class TrimCommandsTests : FramedRoofCommands
    {
        private static double[] Ys(FamilyInstance member) => new[] { 0, 1 }
            .Select(i => Math.Round(((LocationCurve)member.Location).Curve.GetEndPoint(i).Y, 6)).ToArray();

        private static double[] Xs(FamilyInstance member) => new[] { 0, 1 }
            .Select(i => Math.Round(((LocationCurve)member.Location).Curve.GetEndPoint(i).X, 6)).ToArray();

        [Fact]
        public void Trimming_selected_rafters_to_a_picked_face_moves_their_ends_nearer_the_face_onto_it_and_leaves_the_other_rafters()
        {
            FramedRoof();
            var rafters = Rafters();
            var before = Ys(rafters[2]);
            var loop = CurveLoop.Create(new Curve[] { Line.CreateBound(new XYZ(0, 4, 0), new XYZ(10, 4, 0)), Line.CreateBound(new XYZ(10, 4, 0), new XYZ(10, 4, 9)),
                Line.CreateBound(new XYZ(10, 4, 9), new XYZ(0, 4, 9)), Line.CreateBound(new XYZ(0, 4, 9), new XYZ(0, 4, 0)) });
            // The wall's only geometry is a planar face in the plane y 4 with a +Y normal, bounded
            // by x 0–10 and z 0–9.
            var wall = new Wall(Doc) { Geometry = new GeometryElement(new GeometryObject[] { new Solid(new Face[] { new PlanarFace(Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, 4, 0)), new[] { loop }) }, null, 1) }) };
            UiApp.ActiveUIDocument.Selection.ClickNext(wall.Id);

            // Only rafters 0 and 1 are selected, and the wall's face is the queued pick.
            Assert.Equal(Result.Succeeded, Run("cTrimToFace", rafters[0], rafters[1]));

            // The second end of each selected rafter, the one nearer the face, now lies at y 4.
            Assert.Equal(4, Ys(rafters[0])[1]);
            Assert.Equal(4, Ys(rafters[1])[1]);
            Assert.Equal(before[0], Ys(rafters[0])[0]);
            // The first ends and the unselected third rafter are unchanged.
            Assert.Equal(before, Ys(rafters[2]));
        }

        [Fact]
        public void Trimming_the_run_of_a_picked_plate_to_a_boundary_trims_the_member_of_the_run_at_its_end_nearer_the_boundary()
        {
            FramedRoof();
            var plate = Plates()[0];
            var line = (Line)((LocationCurve)plate.Location).Curve;
            // A member of the plate's category and type, starting at the plate's end and running 3
            // further along +X, so it continues the plate's run.
            var extension = new FamilyInstance(Doc) { Category = plate.Category, TypeId = plate.GetTypeId(),
                Location = new LocationCurve(Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(1) + new XYZ(3, 0, 0))) };
            // The boundary is a member crossing the run at x 12.
            var boundary = Frames.Member(Doc, new XYZ(12, -2, 3), new XYZ(12, 2, 3));
            var before = Xs(plate);
            // The boundary is queued first, then the plate.
            UiApp.ActiveUIDocument.Selection.ClickNext(boundary.Id, plate.Id);

            Assert.Equal(Result.Succeeded, Run("cTrimmExtendRunsOfElements"));

            // Only the run member at the end nearer the boundary is changed. The extension keeps
            // its start at the plate's end and now ends at x 12, and the picked plate is
            // unchanged.
            Assert.Equal(new[] { before[1], 12.0 }, Xs(extension));
            Assert.Equal(before, Xs(plate));
        }
    }
}
