/*
 * Checks the frame-host validation report and two of its validators. ValidationResultsModel holds
 * per-host results and per-layer compound-structure results, and LeaveOnlyInvalidResults keeps
 * only the failures. Failures from walls sharing a wall type are merged into one result for that
 * type. AreaReportLineMap writes area report lines to CSV in the document's area unit.
 * MaxProfileHeightValidator and SimpleRectangleProfileValidator fail a FramingHost that is too
 * high or has no straight rectangular outline.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using CsvHelper;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using Xunit;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The report of frame hosts checked before framing.</summary>
    public class ValidationTests
    {
        private readonly Document doc = new Document();

        [Fact]
        public void Only_failed_checks_are_reported_and_a_wall_type_that_fails_is_reported_once()
        {
            // The finish layer has no material, and the structure layer has the stud material.
            // Both walls use this one type.
            var type = WallType(doc, (0.05, MaterialFunctionAssignment.Finish1, ElementId.InvalidElementId),
                (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var wall1 = Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 9);
            var wall2 = Wall(doc, type, new XYZ(0, 5, 0), new XYZ(10, 5, 0), 9);
            var model = new ValidationResultsModel();
            // A valid result is mixed in with the failed ones so the filtering can be seen.
            model.ValidationResults.Add(ValidationResult.GetValid());
            model.ValidationResults.Add(new ValidationResult { Element = wall1, IsValid = false, Message = "too high" });
            model.CompoundStructureValidationResults.Add(new CompoundStructureLayerValidationResult { Element = wall1, FrameHost = wall1, IsValid = false });
            model.CompoundStructureValidationResults.Add(new CompoundStructureLayerValidationResult { Element = wall2, FrameHost = wall2, IsValid = false });
            model.CompoundStructureValidationResults.Add(CompoundStructureLayerValidationResult.GetValid());

            // The host results shrink to wall1's failure. The two layer failures of walls sharing
            // a type become one result whose Element is the wall type itself.
            model.LeaveOnlyInvalidResults();

            var hostResult = Assert.Single(model.ValidationResults);
            // The reported name is the wall's element id as text.
            Assert.Equal(wall1.Id.ToString(), hostResult.ElementName);
            var typeResult = Assert.Single(model.CompoundStructureValidationResults);
            Assert.Same(type, typeResult.Element);
            Assert.Equal(type.Id.ToString(), typeResult.ElementId);
        }

        [Fact]
        public void The_area_report_is_written_in_the_documents_area_unit()
        {
            var type = WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var wall = Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 9);
            // Areas are given in internal square feet, and the report shows them as 10, 9 and 1 in
            // the document's unit. The last column is 10.764 / 107.639 as a percentage, 10.
            var line = new AreaReportLine { Element = wall, HostFunction = "Exterior", GrossArea = 107.639, AreaWithOpenings = 96.875, OpeningsArea = 10.764 };
            var text = new StringWriter();
            using (var csv = new CsvWriter(text))
            {
                csv.Configuration.RegisterClassMap(new AreaReportLineMap(doc));
                csv.WriteRecords(new[] { line });
            }

            // Splitting on both CR and LF and dropping empty parts makes the check independent of
            // the writer's line endings.
            var rows = text.ToString().Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("Function,Wall Id,Wall Mark,Gross Area,Area,Openings Area,Openings Area as % of Gross", rows[0]);
            // The Wall Mark column shows the wall's id as well.
            Assert.Equal($"Exterior,{wall.Id},{wall.Id},10,9,1,10", rows[1]);
        }

        [Fact]
        public void A_host_higher_than_the_limit_or_without_a_rectangular_outline_fails_before_framing()
        {
            var type = WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var wall = new FramingHost(Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 9));
            // A wall located on an arc has a curved outline and cannot be a simple rectangle.
            var curved = new FramingHost(new Wall(doc) { WallType = type, Location = new LocationCurve(Arc.Create(new XYZ(-5, 0, 0), new XYZ(5, 0, 0), new XYZ(0, 5, 0))) });

            // The wall is 9 high, so a limit of 8 fails and a limit of 9 passes: a height equal to
            // the limit is allowed.
            var tooHigh = new MaxProfileHeightValidator(wall, 8).Validate();

            Assert.False(tooHigh.IsValid);
            Assert.Same(wall.ParentHost, tooHigh.Element);
            Assert.True(new MaxProfileHeightValidator(wall, 9).Validate().IsValid);
            Assert.True(new SimpleRectangleProfileValidator(wall).Validate().IsValid);
            Assert.False(new SimpleRectangleProfileValidator(curved).Validate().IsValid);
        }
    }
}
