/*
 * Tests that the assembly error logger records a weight-calculation failure only when the failure
 * carries elements. Init resets the static log, and InitCurrent sets the assembly and element
 * being processed before Log is called. A failure listing one element with a density message
 * becomes one item named after the assembly. That item's message ends with the assembly name
 * followed by the element's text.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.GravityPoint;
using EltaTo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class AssemblyErrorReportTests
    {
        [Fact]
        public void AnAssemblyWhoseWeightFailedIsReportedWithItsNameAndWhatItsElementLacks()
        {
            var doc = new Document();
            var assembly = new AssemblyInstance(doc) { Name = "Wall W1" };
            var stud = new Element(doc) { Name = "Stud" };
            var failed = Tuple.Create(assembly, new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>
            {
                Tuple.Create(stud.Id, stud, GravityPointManager.GravityPointMissinCommponent.Density,
                    new GravityPointManager.GravityPointErroLogItemTextData { Message = "Material has no density" })
            });
            // Same assembly with an empty failure list; logging it must add no item.
            var nothingFailed = Tuple.Create(assembly, new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>());

            AssemblyErrorLoger.Init();
            AssemblyErrorLoger.InitCurrent(assembly, stud);
            AssemblyErrorLoger.Log(ReportItemType.CalculateAssemblyWeightFailed, failed);
            AssemblyErrorLoger.Log(ReportItemType.CalculateAssemblyWeightFailed, nothingFailed);

            // Only the first call produced an item.
            var item = Assert.Single(AssemblyErrorLoger.LogItems);
            Assert.Equal(ReportItemType.CalculateAssemblyWeightFailed, item.TypeOfLogItem);
            Assert.Equal("Wall W1", item.AssemblyName);
            Assert.EndsWith("Wall W1 Material has no density", item.Message);
        }
    }
}
