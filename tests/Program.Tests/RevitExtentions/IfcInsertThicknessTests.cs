/*
 * Tests check IfcGeometry.CorrectThickness for a metric document. Dimensions are in feet, at 304.8
 * mm per foot. A round duct loses its insulation thickness on both sides, and sizes are rounded to
 * whole millimetres.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Common.StorageClasses;
using EltaTo.Revit.Extentions.IFC;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class IfcInsertThicknessTests
    {
        [Fact]
        public void InsulationOnBothSidesIsTakenOffUnlessTooLittleRemainsAndSizesRoundToWholeMillimetres()
        {
            var doc = new Document { DisplayUnitSystem = DisplayUnit.METRIC };
            // The round duct insulation thickness is 0.05 ft, which is 15.24 mm. It is stored on
            // the project information before InitDefault reads the settings.
            doc.ProjectInformation.AddParameter(new InternalDefinition(ConstantsIfc.DuctInsulationThicknessRound_ParameterName, SpecTypeId.Length), StorageType.Double).Set(0.05);
            ConstantsIfc.InitDefault(doc);

            // The duct is 0.5 ft (152.4 mm) across, and Dimention1 is 0.08 ft (24.384 mm).
            var duct = new InsertElementData { Category = BuiltInCategory.OST_DuctCurves, Shape = Shape.Round, Dimention0 = 0.5, Dimention1 = 0.08 };
            IfcGeometry.CorrectThickness(ref duct, doc);
            // Worked numbers: 152.4 minus 2 × 15.24 is 121.92, which rounds to 122 mm, and
            // Dimention1 rounds to 24 mm.
            Assert.Equal(122 / 304.8, duct.Dimention0, 9);
            Assert.Equal(24 / 304.8, duct.Dimention1, 9);

            var pipe = new InsertElementData { Category = BuiltInCategory.OST_PipeCurves, Shape = Shape.Round, Dimention0 = 0.5 };
            IfcGeometry.CorrectThickness(ref pipe, doc);
            // No pipe insulation is set, so the pipe's 152.4 mm is only rounded, to 152 mm.
            Assert.Equal(152 / 304.8, pipe.Dimention0, 9);
        }
    }
}
