using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// The nogging alignment commands on framed roofs whose configuration has a row of noggings 2 apart, counted from
    /// the eave at an offset of 1: the row's offset is shifted so that a nogging lines up with what the user picks.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class NoggingAlignCommandsTests : FramedRoofCommands
    {
        // Up the slope of the roof.
        private static readonly XYZ Up = new XYZ(0, 2, 1).Normalize();

        public NoggingAlignCommandsTests()
        {
            ConfigureTimber = (config, _) =>
            {
                var row = NoggingInfo.GetConfig();
                row.Array1 = new ArrayNoggings { ArrayDirection = ArrayFromTopBottom.FromBottom, Number = 1, Offset = 1, Spacing = 2 };
                config.NoggingsConfiguration.Noggings.Add(new NoggingSettings(row, (TotalFrame)null));
            };
        }

        /// <summary>A nogging of the roof's row, as framing leaves it.</summary>
        private FamilyInstance Nogging(Element roof, XYZ start, XYZ end)
        {
            var member = Frames.Member(Doc, start, end);
            var frame = StoredFrame(roof);
            var nogging = new HorizontalFrameSegment(Line.CreateBound(start, end), 1);
            nogging.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(member));
            frame.NoggingManagers.Managers[0].Noggings.Add(nogging);
            StudInfo.PersistOn(member, roof.UniqueId);
            frame.PersistOn(new FramingHost(roof), frame.LayerInfo.MainLayer);
            return member;
        }

        /// <summary>An element whose one face lies across the slope through the point.</summary>
        private Element FaceAcross(XYZ point, Element element = null) => WithFace(Up, point, element);

        /// <summary>The offset of the row's first array, as the roof's frame keeps it and gives it to the row.</summary>
        private static double Offset(Element roof)
        {
            var frame = StoredFrame(roof);
            double offset = frame.GetDefaultFrameInfo().NoggingsConfiguration.Noggings[0].Settings.Array1.Offset;
            Assert.Equal(offset, frame.NoggingManagers.Managers[0].Settings.Settings.Array1.Offset);
            return System.Math.Round(offset, 6);
        }

        [Fact]
        public void Aligning_a_nogging_with_a_nogging_of_another_roof_shifts_its_row_up_the_slope_by_their_distance_less_whole_spacings()
        {
            var other = FramedRoof();
            var reference = Nogging(other, new XYZ(2.3, 2, 4) + Up * 2.7, new XYZ(4.3, 2, 4) + Up * 2.7);
            var roof = FramedRoof();
            var nogging = Nogging(roof, new XYZ(1, 2, 4), new XYZ(3, 2, 4));
            UiApp.ActiveUIDocument.Selection.ClickNext(reference.Id);

            Assert.Equal(Result.Succeeded, Run("cAllignNogging", nogging));

            Assert.Equal(1.7, Offset(roof));
            Assert.Equal(1, Offset(other));
        }

        [Fact]
        public void Aligning_a_nogging_with_a_face_shifts_its_row_up_the_slope_to_the_face()
        {
            var roof = FramedRoof();
            var nogging = Nogging(roof, new XYZ(1, 2, 4), new XYZ(3, 2, 4));
            UiApp.ActiveUIDocument.Selection.ClickNext(FaceAcross(new XYZ(1, 2, 4) + Up * 0.5).Id);

            Assert.Equal(Result.Succeeded, Run("cAlignNoggingsWithFace", nogging));

            Assert.Equal(1.5, Offset(roof));
        }

        [Fact]
        public void Aligning_a_face_of_a_nogging_with_a_face_shifts_its_row_by_the_distance_between_the_faces()
        {
            var roof = FramedRoof();
            var nogging = FaceAcross(new XYZ(1, 2, 4) + Up * 0.1, Nogging(roof, new XYZ(1, 2, 4), new XYZ(3, 2, 4)));
            UiApp.ActiveUIDocument.Selection.ClickNext(nogging.Id, FaceAcross(new XYZ(1, 2, 4) + Up * 0.5).Id);

            Assert.Equal(Result.Succeeded, Run("cAlignNoggingsFaceWithFace", nogging));

            Assert.Equal(1.4, Offset(roof));
        }
    }
}
