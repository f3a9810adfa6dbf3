/*
 * Tests of the section box that is fitted in the active 3D view. They cover boxing the levels of
 * elements listed in a DataGridView and resetting the box, refitting the box when a selection
 * repeats, and boxing around a single point. Each test builds its own document, makes a View3D its
 * active view, and reads the result back through GetSectionBox.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EltaTo.Common.Excecutors.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.BIDGUI.ElementViewController;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class DynamicSectionBoxTests
    {
        /// <summary>
        /// Runs each task on the calling thread at once. The box is therefore set before
        /// PerformSelection returns, and the test can read it straight away.
        /// </summary>
        private class RunAtOnce : IExecutor<Action>
        {
            public void Execute(Action task) => task();
        }

        [Fact]
        public void TheBoxSpansTheGridsLevelsUpToTheNextLevelAndIsPutBackOnReset()
        {
            var doc = new Document();
            var view = new View3D(doc);
            // This Z range of -50 to 50 is what ResetSectionBox is expected to restore.
            view.SetSectionBox(new BoundingBoxXYZ { Min = new XYZ(-5, -5, -50), Max = new XYZ(5, 5, 50) });
            doc.ActiveView = view;
            var ground = new Level(doc) { Elevation = 0 };
            var first = new Level(doc) { Elevation = 10 };
            // No element uses this level, but it is the next one above the highest used level
            // (10), so it bounds the top of the box at 20 - 1 = 19.
            new Level(doc) { Elevation = 20 };
            // Turning off the new-row placeholder leaves only the two element rows in the grid.
            var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("Element", "Element");
            // The Element cells hold instances on the levels at 10 and 0, so the lowest used level
            // is 0.
            grid.Rows.Add(new FamilyInstance(doc) { LevelId = first.Id });
            grid.Rows.Add(new FamilyInstance(doc) { LevelId = ground.Id });
            // The creator is told which grid holds the elements and which column to read them
            // from.
            var creator = new DynamicSectionBoxCreator(new DocumentContainer { Doc = doc })
            {
                DefinedDataGridView = grid,
                DefinedDataGridViewElementColumn = "Element"
            };

            creator.BoxLevelsWithSelectedElements();
            BoundingBoxXYZ box = view.GetSectionBox();

            // From the lowest level to the level above the highest, both lowered by 1; X and Y kept.
            Assert.Equal((-5.0, -5.0, -1.0), (box.Min.X, box.Min.Y, box.Min.Z));
            Assert.Equal((5.0, 5.0, 19.0), (box.Max.X, box.Max.Y, box.Max.Z));

            // Only Z is checked; it must return to the -50 to 50 range from before the fit.
            creator.ResetSectionBox();
            Assert.Equal((-50.0, 50.0), (view.GetSectionBox().Min.Z, view.GetSectionBox().Max.Z));
        }

        [Fact]
        public void ANewSelectionThatKeepsOneRowOfTheLastRefitsTheBoxToItsElements()
        {
            var doc = new Document();
            var view = new View3D(doc);
            doc.ActiveView = view;
            // Each instance's box runs from x to x + 1 in X, from 0 to 1 in Y and from 0 to 10 in
            // Z.
            FamilyInstance At(double x) => new FamilyInstance(doc) { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(x, 0, 0), Max = new XYZ(x + 1, 1, 10) } };
            var first = At(0);
            var kept = At(10);
            var added = At(20);
            // The test sets the status flag and _isLoaded directly, and hands over RunAtOnce as
            // the executor, so that PerformSelection refits the box synchronously.
            var creator = new DynamicSectionBoxCreatorExec(new DocumentContainer { Doc = doc })
            {
                TaskExecutor = new RunAtOnce(),
                DynamicSectionBoxStatus = true,
                _isLoaded = true
            };

            creator.PerformSelection(new List<Element> { first, kept });
            // Only kept and added are in the new selection, so the box covers X 10 to 21. The
            // element first, at X 0 to 1, no longer counts.
            creator.PerformSelection(new List<Element> { kept, added });
            BoundingBoxXYZ box = view.GetSectionBox();

            // X 10 to 21 and Y 0 to 1 widened by 5; Z 0 to 10 lowered by 0.5 at the top.
            Assert.Equal((5.0, -5.0, 0.0), (box.Min.X, box.Min.Y, box.Min.Z));
            Assert.Equal((26.0, 6.0, 9.5), (box.Max.X, box.Max.Y, box.Max.Z));
        }

        [Fact]
        public void TheBoxAroundAPointIsSixWideAndRunsFromItsLevelToTheNextBothLoweredByOne()
        {
            var doc = new Document();
            var view = new View3D(doc);
            doc.ActiveView = view;
            new Level(doc) { Elevation = 0 };
            new Level(doc) { Elevation = 10 };
            // No task executor is set, and the box is still expected to be set synchronously.
            var creator = new DynamicSectionBoxCreatorExec(new DocumentContainer { Doc = doc });

            // The point (4, 2, 1) lies between the levels at 0 and 10. X becomes 4 ± 3 = 1 to 7, Y
            // becomes 2 ± 3 = -1 to 5, and Z becomes 0 - 1 to 10 - 1 = -1 to 9.
            creator.BoxLevelsAndPointWithSelectedElement(null, null, new XYZ(4, 2, 1), doc);
            BoundingBoxXYZ box = view.GetSectionBox();

            Assert.Equal((1.0, -1.0, -1.0), (box.Min.X, box.Min.Y, box.Min.Z));
            Assert.Equal((7.0, 5.0, 9.0), (box.Max.X, box.Max.Y, box.Max.Z));
        }
    }
}
