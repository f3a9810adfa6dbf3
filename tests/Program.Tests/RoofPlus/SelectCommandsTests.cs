/*
 * Builds two framed walls whose members share one family but differ in type, selects one member
 * and runs cSelectElementsInFrame. The test then checks the selection that results. Member places
 * an upright member at x and sets its symbol. FramedWall makes a new wall each call and registers
 * the given members as that wall's frame ends, so each call is a separate frame.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The selection commands on framed hosts.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class SelectCommandsTests : RoofPlusCommands
    {
        private FamilyInstance Member(double x, FamilySymbol type)
        {
            var member = Frames.Member(Doc, new XYZ(x, 0, 0), new XYZ(x, 0, 8));
            member.Symbol = type;
            return member;
        }

        private void FramedWall(params FamilyInstance[] members)
        {
            Frames.FrameEnds(Frames.Wall(Doc), members);
        }

        [Fact]
        public void Selecting_in_a_frame_takes_the_members_of_the_selected_ones_type_in_its_frame_alone()
        {
            var stud = new FamilySymbol(Doc) { Name = "45x145", Family = new Family(Doc) { Name = "Stud" } };
            var jack = new FamilySymbol(Doc) { Name = "45x95", Family = stud.Family };
            var left = Member(0, stud);
            var right = Member(10, stud);
            // The jack at x 9 is in the same frame but of another type. The stud of the second
            // wall has the same type but sits in another frame. The command must leave out both.
            FramedWall(left, right, Member(9, jack));
            FramedWall(Member(0, stud));

            Assert.Equal(Result.Succeeded, Run("cSelectElementsInFrame", left));

            // Both sides are sorted by id value, so the check ignores the order in which the
            // selection returns ids.
            Assert.Equal(new[] { left.Id, right.Id }.OrderBy(id => id.Value),
                UiApp.ActiveUIDocument.Selection.GetElementIds().OrderBy(id => id.Value));
        }
    }
}
