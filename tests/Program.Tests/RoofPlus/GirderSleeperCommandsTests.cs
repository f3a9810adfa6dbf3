/*
 * Checks the delete girders and delete sleepers commands, which find members through the insertion
 * info saved on them. Timber makes a wooden member along x at height 2 at a given y. Girder and
 * Sleeper save on it the matching insertion info holding a roof's uid, and that uid is what groups
 * members by roof.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The girder and sleeper commands on members an insertion recorded for a roof.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class GirderSleeperCommandsTests : RoofPlusCommands
    {
        private FamilyInstance Timber(double y)
        {
            var member = Frames.Member(Doc, new XYZ(0, y, 2), new XYZ(10, y, 2));
            member.StructuralMaterialType = StructuralMaterialType.Wood;
            return member;
        }

        private FamilyInstance Girder(Element roof, double y)
        {
            var girder = Timber(y);
            // The roof link is only this stored uid; the roofs themselves are bare RoofBase
            // elements.
            new GirderPersistanceSchemaProvider().Provide().SaveInfo(girder, new GirderInsertionInfo { RoofGuid = roof.UniqueId });
            return girder;
        }

        private FamilyInstance Sleeper(Element roof, double y)
        {
            var sleeper = Timber(y);
            new SleeperPersistanceSchemaProvider().Provide().SaveInfo(sleeper, new SleeperInsertionInfo { RoofGuid = roof.UniqueId });
            return sleeper;
        }

        [Fact]
        public void Deleting_a_picked_girder_removes_every_girder_of_its_roof_and_keeps_those_of_another_roof()
        {
            var roof = new RoofBase(Doc);
            var other = new RoofBase(Doc);
            var picked = Girder(roof, 1);
            var second = Girder(roof, 3);
            var kept = Girder(other, 1);
            // Both uids are read before the command so the deleted members can still be looked up
            // afterwards.
            var (pickedUid, secondUid) = (picked.UniqueId, second.UniqueId);

            // Picking one girder deletes every girder whose stored roof uid matches.
            Assert.Equal(Result.Succeeded, Run("cDeleteAllGirders", picked));

            Assert.Null(Doc.GetElement(pickedUid));
            Assert.Null(Doc.GetElement(secondUid));
            // The girder on the other roof shares a y with the picked one, so only the roof uid
            // keeps it apart.
            Assert.NotNull(Doc.GetElement(kept.UniqueId));
        }

        [Fact]
        public void Deleting_a_picked_sleeper_removes_every_sleeper_of_its_roof_and_keeps_the_roofs_girder()
        {
            var roof = new RoofBase(Doc);
            var picked = Sleeper(roof, 0);
            var second = Sleeper(roof, 6);
            var girder = Girder(roof, 3);
            var (pickedUid, secondUid) = (picked.UniqueId, second.UniqueId);

            Assert.Equal(Result.Succeeded, Run("cDeleteSleepers", picked));

            Assert.Null(Doc.GetElement(pickedUid));
            Assert.Null(Doc.GetElement(secondUid));
            // The girder of the same roof survives, so the sleeper command goes only by sleeper
            // info.
            Assert.NotNull(Doc.GetElement(girder.UniqueId));
        }
    }
}
