using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.PartUtilities;
using Program.Tests._019;
using Xunit;

namespace Program.Tests._016
{
    /// <summary>The part commands on a framed host.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class PartCommandsTests : RoofPlusCommands
    {
        [Fact]
        public void Splitting_parts_divides_the_part_of_a_selected_studs_host_at_the_studs_of_its_frame()
        {
            var wall = Frames.Wall(Doc);
            Part part = wall.CreateParts().Single();
            var stud = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(2, 0, 8));
            stud.StructuralUsage = StructuralInstanceUsage.Column;
            Frames.FrameStuds(wall, stud);

            Assert.Equal(Result.Succeeded, Run("cSplitParts", stud));

            Assert.Equal(2, PartUtils.GetAssociatedParts(Doc, part.Id, false, false).Count);
        }
    }
}
