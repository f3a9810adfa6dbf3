using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost;
using Xunit;
using static Program.Tests._017.Walls;

namespace Program.Tests._017
{
    /// <summary>The report of frame hosts checked before framing.</summary>
    public class ValidationTests
    {
        private readonly Document doc = new Document();

        [Fact]
        public void Only_failed_checks_are_reported_and_a_wall_type_that_fails_is_reported_once()
        {
            var type = WallType(doc, (0.05, MaterialFunctionAssignment.Finish1, ElementId.InvalidElementId),
                (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var wall1 = Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 9);
            var wall2 = Wall(doc, type, new XYZ(0, 5, 0), new XYZ(10, 5, 0), 9);
            var model = new ValidationResultsModel();
            model.ValidationResults.Add(ValidationResult.GetValid());
            model.ValidationResults.Add(new ValidationResult { Element = wall1, IsValid = false, Message = "too high" });
            model.CompoundStructureValidationResults.Add(new CompoundStructureLayerValidationResult { Element = wall1, FrameHost = wall1, IsValid = false });
            model.CompoundStructureValidationResults.Add(new CompoundStructureLayerValidationResult { Element = wall2, FrameHost = wall2, IsValid = false });
            model.CompoundStructureValidationResults.Add(CompoundStructureLayerValidationResult.GetValid());

            model.LeaveOnlyInvalidResults();

            var hostResult = Assert.Single(model.ValidationResults);
            Assert.Equal(wall1.Id.ToString(), hostResult.ElementName);
            var typeResult = Assert.Single(model.CompoundStructureValidationResults);
            Assert.Same(type, typeResult.Element);
            Assert.Equal(type.Id.ToString(), typeResult.ElementId);
        }
    }
}
