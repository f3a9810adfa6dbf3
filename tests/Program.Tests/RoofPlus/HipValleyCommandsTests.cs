/*
 * Checks that the hip and valley delete command, run on one picked hip, removes every member that
 * the roof's record lists as a hip or a valley and keeps the member listed as a ridge. The test
 * builds a roof, three members and the record, and stores the record in a new data storage
 * element. It then runs the command with only the hip and looks each member up again by unique id.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The hip and valley commands on members an insertion recorded for a roof.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class HipValleyCommandsTests : RoofPlusCommands
    {
        /// <summary>
        /// Names both the type and its family after the usage, and sets a text Usage parameter to
        /// the same string, so each member carries its role on its type as well as in the record.
        /// </summary>
        private FamilyInstance Member(string usage, XYZ start, XYZ end)
        {
            var type = new FamilySymbol(Doc) { Name = usage, Family = new Family(Doc) { Name = usage } };
            type.AddParameter(new InternalDefinition("Usage", SpecTypeId.String.Text), StorageType.String).Set(usage);
            var member = Frames.Member(Doc, start, end);
            member.Symbol = type;
            return member;
        }

        [Fact]
        public void Deleting_a_picked_hip_removes_every_hip_and_valley_of_its_roof_and_keeps_the_ridge()
        {
            var roof = new RoofBase(Doc) { Category = Category.GetCategory(Doc, BuiltInCategory.OST_Roofs) };
            var hip = Member("Hip Rafter", XYZ.Zero, new XYZ(4, 4, 2));
            var valley = Member("Valley Rafter", new XYZ(8, 0, 0), new XYZ(4, 4, 2));
            var ridge = Member("Ridge Joist", new XYZ(4, 4, 2), new XYZ(10, 4, 2));
            var record = new HipValleyInsertedData { HostGuid = roof.UniqueId };
            record.InsertedHipValleyBeams.AddRange(new[]
            {
                new HipValleyBeamInsertedData { BeamUid = hip.UniqueId, BeamType = RoofBeamType.Hip },
                new HipValleyBeamInsertedData { BeamUid = valley.UniqueId, BeamType = RoofBeamType.Valley },
                new HipValleyBeamInsertedData { BeamUid = ridge.UniqueId, BeamType = RoofBeamType.Ridge },
            });
            // The record is stored before the run because the command is handed only the hip, and
            // the valley and ridge are tied to it by this record alone.
            record.Persist(Doc, DataStorage.Create(Doc));
            // The ids are read now because the asserts look the members up after some of them are
            // deleted.
            var (hipUid, valleyUid) = (hip.UniqueId, valley.UniqueId);

            Assert.Equal(Result.Succeeded, Run("cDeleteHipValley", hip));

            Assert.Null(Doc.GetElement(hipUid));
            Assert.Null(Doc.GetElement(valleyUid));
            Assert.NotNull(Doc.GetElement(ridge.UniqueId));
        }
    }
}
