/*
 * Tests how ElementsFromLinesManager turns model lines drawn on a framed wall into additional
 * members. The members are read back from the total frame stored for the wall's main layer, not
 * from the manager itself.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>Additional members made in a framed wall from the model lines drawn on it.</summary>
    public class BeamsFromModelLinesTests
    {
        private readonly Document doc = new Document();

        private ModelLine ModelLine(XYZ start, XYZ end) => new ModelLine(doc) { GeometryCurve = Line.CreateBound(start, end) };

        [Fact]
        public void Horizontal_lines_become_noggings_at_their_height_vertical_lines_studs_at_their_distance_and_one_between_noggings_a_support_stud()
        {
            var manager = FramedWalls.Frame(doc);

            // The lines at z 4 and 6 become noggings at those heights, and the one at z 6 is drawn
            // right to left. The lines at x 5 and 7 become studs at those offsets. The x 7 line
            // spans exactly between the noggings and also gives the one support stud. The diagonal
            // line adds nothing.
            new ElementsFromLinesManager(manager).AddStudsAndNoggings(new[]
            {
                ModelLine(new XYZ(0, 0, 4), new XYZ(10, 0, 4)), ModelLine(new XYZ(10, 0, 6), new XYZ(0, 0, 6)),
                ModelLine(new XYZ(5, 0, 4), new XYZ(5, 0, 0)), ModelLine(new XYZ(7, 0, 4), new XYZ(7, 0, 6)),
                ModelLine(new XYZ(1, 0, 1), new XYZ(3, 0, 3)),
            });

            // As the frame stored on the wall holds them.
            var added = TotalFrameUtils.GetTotalFrameFromElement(manager.FrameHost, manager.Frame.LayerInfo.MainLayer).AdditionalElementsManager;
            Assert.Equal(new[] { 4.0, 6.0 }, added.Horizontal.Select(x => x.Offset));
            Assert.Equal(new[] { 5.0, 7.0 }, added.Vertical.Select(x => x.Settings.LockToElementSettings.Offset));
            Assert.Single(added.VerticalSupportStuds);
        }
    }
}
