/*
 * Checks that joining free openings to a wall takes only a generic model whose bounding box meets
 * the wall's box. AutoJoinFrameHostOpenings works on the wall of a FramingHost, and the joined
 * opening is then reported by the wall's FindInserts.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Xunit;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The free openings a custom configuration frames: generic openings that no host holds are
    /// joined to the wall they stand in before it is framed.
    /// </summary>
    public class FreeOpeningsTests
    {
        [Fact]
        public void AFreeGenericOpeningMeetingTheWallCutsItOnceButADoorOrAFarOpeningDoesNot()
        {
            var doc = new Document();
            var wall = Wall(doc, WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs"))), XYZ.Zero, new XYZ(10, 0, 0), 9);
            // The wall box spans x 0 to 10, is 0.3 thick about y 0 and is 9 high; the openings'
            // boxes are tested against it.
            wall.BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, -0.15, 0), Max = new XYZ(10, 0.15, 9) };
            // Each opening is a box 2 wide, 2 deep through the wall thickness and 3 high, starting
            // at x = left.
            FamilyInstance Opening(BuiltInCategory category, double left) => new FamilyInstance(doc)
            {
                Category = Category.GetCategory(doc, category),
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(left, -1, 2), Max = new XYZ(left + 2, 1, 5) }
            };
            // This opening, at x 3 to 5, lies inside the wall and is joined; the door at x 6 to 8
            // also meets the wall but is in the doors category, and the generic at x 20 to 22 lies
            // past the wall's end.
            var free = Opening(BuiltInCategory.OST_GenericModel, 3);
            Opening(BuiltInCategory.OST_Doors, 6);
            Opening(BuiltInCategory.OST_GenericModel, 20);

            JoinedOpeningManager.AutoJoinFrameHostOpenings(new FramingHost(wall), new UIDocument(doc));
            // A second run must not join the same opening again.
            JoinedOpeningManager.AutoJoinFrameHostOpenings(new FramingHost(wall), new UIDocument(doc));

            // The joined opening is listed once, and only when shadows are included; without
            // shadows the list is empty.
            Assert.Equal(new[] { free.Id }, wall.FindInserts(true, true, false, false));
            Assert.Empty(wall.FindInserts(true, false, false, false));
        }
    }
}
