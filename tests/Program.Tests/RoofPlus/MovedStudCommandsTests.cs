/*
 * Frames the walls of the shared framed-walls setup, shifts one stud 1 along x by hand, and runs
 * the restore command on it. It then checks that the same element, not a replacement, is back on
 * its original line.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Program.Tests.FramingExtensions4D;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The moved studs command on a wall framed by the framing manager.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class MovedStudCommandsTests : RoofPlusCommands
    {
        [Fact]
        public void A_stud_moved_by_hand_goes_back_to_where_its_frame_puts_it_when_the_moved_studs_are_restored()
        {
            FramedWalls.Frame(Doc);
            // Picks the member whose two ends both lie at x 4 within 1e-6, a vertical stud. Single
            // throws unless the framing yields exactly one such member.
            var stud = new FilteredElementCollector(Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Single(x => x.Location is LocationCurve l && Math.Abs(l.Curve.GetEndPoint(0).X - 4) < 1e-6 && Math.Abs(l.Curve.GetEndPoint(1).X - 4) < 1e-6);
            var location = (LocationCurve)stud.Location;
            var line = location.Curve;
            // Only the location curve changes, so the stud's place now differs from where its
            // frame puts it.
            location.Curve = line.CreateTransformed(Transform.CreateTranslation(new XYZ(1, 0, 0)));

            Assert.Equal(Result.Succeeded, Run("cRestoreMovedStuds", stud));

            // The same reference shows that the stud was moved back rather than deleted and laid
            // again.
            Assert.Same(stud, Doc.GetElement(stud.UniqueId));
            Assert.True(((LocationCurve)stud.Location).Curve.GetEndPoint(0).IsAlmostEqualTo(line.GetEndPoint(0)));
            Assert.True(((LocationCurve)stud.Location).Curve.GetEndPoint(1).IsAlmostEqualTo(line.GetEndPoint(1)));
        }
    }
}
