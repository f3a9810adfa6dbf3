using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Program.Tests._019;
using Xunit;

namespace Program.Tests._016
{
    /// <summary>The structural framing sort commands on framed hosts.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class SortMarkCommandsTests : RoofPlusCommands
    {
        private readonly ExternalDefinition hostMemberSortMark = new ExternalDefinition("FM HostMemberSortMark", SpecTypeId.String.Text, Guid.NewGuid());

        private FamilyInstance Member(double x)
        {
            var member = Frames.Member(Doc, new XYZ(x, 0, 0), new XYZ(x, 0, 8));
            member.AddParameter(hostMemberSortMark, StorageType.String);
            return member;
        }

        private void FramedWall(string mark, params FamilyInstance[] members)
        {
            var wall = Frames.Wall(Doc);
            wall.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set(mark);
            Frames.FrameEnds(wall, members);
        }

        [Fact]
        public void Sorting_the_structural_framing_by_mark_gives_each_frames_members_the_mark_of_their_host()
        {
            var members = new[] { Member(0), Member(10), Member(0) };
            FramedWall("W-1", members[0], members[1]);
            FramedWall("W-2", members[2]);

            Assert.Equal(Result.Succeeded, Run("cSortAssemblyElementsByMark"));

            Assert.Equal(new[] { "W-1", "W-1", "W-2" }, members.Select(m => m.LookupParameter("FM HostMemberSortMark").AsString()));
        }
    }
}
