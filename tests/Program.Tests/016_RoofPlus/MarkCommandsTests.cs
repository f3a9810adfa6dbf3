using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Program.Tests._019;
using Xunit;

namespace Program.Tests._016
{
    /// <summary>The marks and numbering commands on framed hosts.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class MarkCommandsTests : RoofPlusCommands
    {
        private readonly ExternalDefinition sortMark = new ExternalDefinition("FM SortMark", SpecTypeId.String.Text, Guid.NewGuid());

        /// <summary>A solid member with the sort mark parameter.</summary>
        private FamilyInstance Member(double x)
        {
            var member = Frames.Member(Doc, new XYZ(x, 0, 0), new XYZ(x, 0, 8));
            member.Geometry = new GeometryElement(new GeometryObject[] { new Solid(new Face[0], new Edge[0], 0.05) });
            member.AddParameter(sortMark, StorageType.String);
            return member;
        }

        [Fact]
        public void Numbering_the_frames_numbers_each_frames_members_from_its_left_end()
        {
            var members = new[] { Member(0), Member(10), Member(0) };
            Frames.FrameEnds(Frames.Wall(Doc), members[0], members[1]);
            Frames.FrameEnds(Frames.Wall(Doc), members[2]);

            Assert.Equal(Result.Succeeded, Run("cNumberFrameElements"));

            Assert.Equal(new[] { "1", "2", "1" }, members.Select(m => m.LookupParameter("FM SortMark").AsString()));
        }
    }
}
