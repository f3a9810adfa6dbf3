/*
 * Checks that updating a frame brings its bottom plates to the plates the changed wall needs.
 * PlateSegmentSyncWithNeeded edits the list of existing plates in place. Existing plates are
 * reshaped and renumbered to match the needed ones, the members of surplus plates are deleted, and
 * missing plates are added as the needed objects themselves.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// A frame updated after its wall changes: the plates it has are brought to the plates the
    /// changed wall needs.
    /// </summary>
    public class FrameUpdateTests
    {
        /// <summary>
        /// Makes an existing plate along X that carries one framing member in the document.
        /// </summary>
        private static BottomProfileSegment Plate(Document doc, double from, double to, int number)
        {
            var plate = new BottomProfileSegment(Line.CreateBound(new XYZ(from, 0, 0), new XYZ(to, 0, 0)), number, FrameSide.Left);
            plate.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(new FamilyInstance(doc)));
            return plate;
        }

        /// <summary>
        /// Makes a needed plate with no members, as the changed wall asks for it.
        /// </summary>
        private static BottomProfileSegment Needed(double from, double to, int number) =>
            new BottomProfileSegment(Line.CreateBound(new XYZ(from, 0, 0), new XYZ(to, 0, 0)), number, FrameSide.Left);

        [Fact]
        public void AShortenedWallKeepsItsFirstPlateOnTheNewLineAndDeletesTheMembersOfTheRest()
        {
            var doc = new Document();
            var plates = new List<BottomProfileSegment> { Plate(doc, 0, 5, 1), Plate(doc, 5, 10, 2) };
            var kept = plates[0].ProfileCurve.GetAllFramingBeams()[0].GetBeam(doc);
            var dropped = plates[1].ProfileCurve.GetAllFramingBeams()[0].GetBeam(doc);

            // One plate is needed from 0 to 4, numbered 7. The first plate is kept, trimmed to end
            // at x 4, renumbered 7, and keeps its member; the second plate is removed and its
            // member deleted.
            new PlateSegmentSyncWithNeeded(doc, false).Sync(plates, new List<BottomProfileSegment> { Needed(0, 4, 7) });

            Assert.Single(plates);
            Assert.Equal(4, plates[0].ProfileCurve.GetEndPoint().X, 9);
            Assert.Equal(7, plates[0].Number);
            Assert.Same(kept, plates[0].ProfileCurve.GetAllFramingBeams()[0].GetBeam(doc));
            Assert.Null(doc.GetElement(dropped.UniqueId));
        }

        [Fact]
        public void ALengthenedWallTakesTheMissingPlatesAsNeededAndNoPlatesLeaveNone()
        {
            var doc = new Document();
            var plates = new List<BottomProfileSegment> { Plate(doc, 0, 5, 1) };
            var added = Needed(6, 12, 2);

            // Plates are needed from 0 to 6 and from 6 to 12. The existing plate is stretched to
            // end at 6, and the second needed plate is appended as the same object.
            new PlateSegmentSyncWithNeeded(doc, false).Sync(plates, new List<BottomProfileSegment> { Needed(0, 6, 1), added });

            Assert.Equal(2, plates.Count);
            Assert.Equal(6, plates[0].ProfileCurve.GetEndPoint().X, 9);
            Assert.Same(added, plates[1]);

            var member = plates[0].ProfileCurve.GetAllFramingBeams()[0].GetBeam(doc);
            // A null list of needed plates removes every plate and deletes their members.
            new PlateSegmentSyncWithNeeded(doc, false).Sync(plates, null);
            Assert.Empty(plates);
            Assert.Null(doc.GetElement(member.UniqueId));
        }
    }
}
