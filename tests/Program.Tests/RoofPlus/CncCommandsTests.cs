/*
 * Checks the CNC marking command on two in-place roofs framed with members that carry a text
 * parameter for the positions. Member gives each member a square section and that parameter.
 * FramedInPlaceRoof stores a frame on a roof-category family instance, with one end segment per
 * member. The test then reads back the strings the command writes.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The CNC marking command on framed hosts.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class CncCommandsTests : RoofPlusCommands
    {
        /// <summary>
        /// There is one text definition per test class instance; Member adds it to every member,
        /// and the assertion looks it up by its name.
        /// </summary>
        private readonly ExternalDefinition positions = new ExternalDefinition("CNC Marking Positions", SpecTypeId.String.Text, Guid.NewGuid());

        /// <summary>A member of a section 0.15 square with the marking positions parameter.</summary>
        private FamilyInstance Member(XYZ start, XYZ end)
        {
            var member = Frames.Member(Doc, start, end);
            member.AddParameter(new InternalDefinition("b", SpecTypeId.Length), StorageType.Double).Set(0.15);
            member.AddParameter(new InternalDefinition("h", SpecTypeId.Length), StorageType.Double).Set(0.15);
            member.AddParameter(positions, StorageType.String);
            return member;
        }

        /// <summary>The roof tool's marker is of the family host kind: an in-place roof framed with the members as its ends.</summary>
        private FamilyInstance FramedInPlaceRoof(params FamilyInstance[] members)
        {
            // A plain family instance of the roofs category stands in for the in-place roof that
            // the frame is stored on.
            var host = new FamilyInstance(Doc) { Category = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Roofs) };
            var frame = new TotalFrame();
            frame.CommonWallFrameInfo.WallUID = host.UniqueId;
            foreach (var member in members)
            {
                // Each member becomes its own end segment: the segment's profile curve is the
                // member's location line, and its beam list holds that member.
                var end = new EndFrameSegment();
                end.ProfileCurve.SetCurve(((LocationCurve)member.Location).Curve);
                end.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(member));
                frame.SideSegments.Add(end);
            }

            frame.PersistOn(new FramingHost(host), null);
            return host;
        }

        [Fact]
        public void Writing_the_CNC_marking_positions_marks_where_the_members_of_the_hosts_frames_end_at_or_cross_a_member()
        {
            var plate = Member(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            var stud = Member(new XYZ(4, 0, 0), new XYZ(4, 0, 8));
            var crossing = Member(new XYZ(6, -1, 0), new XYZ(6, 1, 0));
            var ofAnotherHost = Member(new XYZ(8, -1, 0), new XYZ(8, 1, 0));
            FramedInPlaceRoof(plate, stud, crossing);
            // The member at x 8 is framed on a second roof, so it lies across the plate but in
            // another host's frame.
            FramedInPlaceRoof(ofAnotherHost);

            Assert.Equal(Result.Succeeded, Run("cWritePositionsForCNCMarking"));

            // Positions are measured from each member's start. The plate runs from x 0 to 10, the
            // stud stands on it at x 4 and the crossing crosses it at x 6, which gives "4;6". The
            // plate crosses the crossing at y 0, one unit from its start at y -1, which gives "1".
            // The stud gets nothing because no member ends on or crosses it. The plate gets no 8
            // because the member at x 8 belongs to the other roof.
            Assert.Equal(new[] { "4;6", "", "1", "" },
                new[] { plate, stud, crossing, ofAnotherHost }.Select(m => m.LookupParameter("CNC Marking Positions").AsString()));
        }
    }
}
