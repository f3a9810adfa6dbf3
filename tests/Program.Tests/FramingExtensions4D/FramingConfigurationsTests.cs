/*
 * Checks two lookups: the bearing type of a wall, read from its structural flag, and the wall
 * types offered to join configurations, each found again by its unique id. The walls use a wall
 * type built by the Walls helper with one structural layer of a Timber material.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>What the framing configurations of a wall are looked up by.</summary>
    public class FramingConfigurationsTests
    {
        private readonly Document doc = new Document();

        [Fact]
        public void A_wall_marked_structural_takes_the_bearing_opening_configurations_and_any_other_the_non_bearing_ones()
        {
            var type = Walls.WallType(doc, (0.5, MaterialFunctionAssignment.Structure, Walls.Material(doc, "Timber")));
            var bearing = Walls.Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8);
            // Setting WALL_STRUCTURAL_SIGNIFICANT to 1 is what makes this wall bearing; the
            // partition leaves the parameter as built.
            bearing.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).Set(1);
            var partition = Walls.Wall(doc, type, XYZ.Zero, new XYZ(0, 10, 0), 8);

            Assert.Equal(BearingType.Bearing, BearingTypeUtilities.GetBearingType(bearing));
            Assert.Equal(BearingType.NonBearing, BearingTypeUtilities.GetBearingType(partition));
            // A null wall gives NonBearing rather than throwing.
            Assert.Equal(BearingType.NonBearing, BearingTypeUtilities.GetBearingType(null));
        }

        [Fact]
        public void Join_configurations_are_offered_the_wall_types_of_the_project_found_again_by_their_id()
        {
            var type = Walls.WallType(doc, (0.5, MaterialFunctionAssignment.Structure, Walls.Material(doc, "Timber")));
            Walls.Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8);
            // The floor type in the document must not be offered, so the repository holds wall
            // types only.
            new FloorType(doc) { Name = "Floor type" };

            var repository = WallTypesRepository.Create(doc);

            var offered = Assert.Single(repository.Get());
            Assert.Same(type, offered.FrameHostType);
            // Get by UniqueId returns an optional whose Value holds the very WallType instance.
            Assert.Same(type, repository.Get(type.UniqueId).Value.FrameHostType);
            // An id that matches no type yields an empty result, not an exception.
            Assert.False(repository.Get("no such type").HasValue);
        }
    }
}
