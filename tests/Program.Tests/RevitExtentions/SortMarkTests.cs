/*
 * Tests sort-mark numbering: elements are ordered by the configured parameters, then marks built
 * from prefix and counter parts are written into a named text parameter. It also checks the
 * comparer that orders by a position axis and the collector that groups elements along a chain of
 * model curves starting from the selected one. It further checks the values read for the
 * level-number and room-number parameters. xUnit creates the class once per test, so each test
 * gets a new document and configuration. Elements are family instances placed at a point so their
 * position can be read.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class SortMarkTests
    {
        private readonly Document _doc = new Document();
        private readonly SMConfig _config = new SMConfig();

        /// <summary>
        /// y and z default to 0, so most elements lie on the x axis.
        /// </summary>
        private FamilyInstance At(double x, double y = 0, double z = 0)
        {
            return new FamilyInstance(_doc) { Location = new LocationPoint(new XYZ(x, y, z)) };
        }

        /// <summary>
        /// Three elements at x 1, 5 and 3 each get a shared "Sort Mark" text parameter. The
        /// configuration writes the mark there, sorts by minus-x position, numbers by unique id and
        /// uses the given mark part. The elements are returned in creation order so tests can index
        /// them, while sorted receives the order SortMarkElements chose.
        /// </summary>
        private FamilyInstance[] SortMarkThree(SMMarkPart part, out List<Element> sorted)
        {
            var definition = new ExternalDefinition("Sort Mark", SpecTypeId.String.Text, System.Guid.NewGuid());
            var elements = new[] { At(1), At(5), At(3) };
            foreach (var element in elements)
            {
                element.AddParameter(definition, StorageType.String);
            }
            // Points the predefined sort-mark parameter at the shared parameter added above.
            _config.PredefinedParameters.ParameterSortMark.InternalName = "Sort Mark";
            _config.ParamsSortBy.Add(_config.PredefinedParameters.ParameterPositionMinusX);
            _config.ParamsNumberBy.Add(_config.PredefinedParameters.ParameterElementUniqueId);
            _config.Mark.Add(part);
            SMNumbering.SortMarkElements(new DocumentContainer { Doc = _doc }, elements.Cast<Element>().ToList(), _config, out sorted);
            return elements;
        }

        private object Read(Element element, SMParameter parameter)
        {
            return SMParameterReader.Create().SetElement(element).GetParameterValue(element, parameter, _config, new List<Document>());
        }

        [Fact]
        public void SortMarksAreWrittenToTheElementsInTheOrderTheConfigurationSortsThemBy()
        {
            // Sorting by minus x gives x 5, 3, 1, that is elements 1, 2, 0. Counting from 1 with
            // prefix "C-", the element at x 1 gets C-3, the one at x 5 gets C-1 and the one at x 3
            // gets C-2.
            var elements = SortMarkThree(new SMMarkPart { Parameter = _config.PredefinedParameters.ParameterSortMarkNumber, Prefix = "C-", StartNr = 1 }, out List<Element> sorted);

            Assert.Equal(new Element[] { elements[1], elements[2], elements[0] }, sorted);
            Assert.Equal(new[] { "C-3", "C-1", "C-2" }, elements.Select(e => e.LookupParameter("Sort Mark").AsString()));
        }

        [Fact]
        public void ALetterMarkPartStaysLettersWhenItHasAPaddingWidth()
        {
            // With Letters set, the counter 1, 2, 3 becomes A, B, C, and Spaces set to 2 does not
            // turn it into digits.
            var elements = SortMarkThree(new SMMarkPart { Parameter = _config.PredefinedParameters.ParameterSortMarkNumber, Prefix = "C-", StartNr = 1, Letters = true, Spaces = 2 }, out _);

            Assert.Equal(new[] { "C-C", "C-A", "C-B" }, elements.Select(e => e.LookupParameter("Sort Mark").AsString()));
        }

        [Fact]
        public void TheElementFiltersSetAreKeptAndMadeUpToThreeWithBlanks()
        {
            // The blank middle filter is dropped from between "a" and "b", and a blank one is
            // added at the end to keep three.
            _config.ElementsFilter = new List<SMFilter> { new SMFilter { FilterByGuid = "a" }, new SMFilter(), new SMFilter { FilterByGuid = "b" } };

            Assert.Equal(new[] { "a", "b", null }, _config.ElementsFilter.Select(f => f.FilterByGuid));
        }

        [Fact]
        public void ElementsAreOrderedAlongTheAxisTheirConfigurationSortsBy()
        {
            var a = At(1);
            var b = At(5);
            var c = At(3);

            var byMinusX = new List<Element> { a, b, c };
            byMinusX.Sort(new SortMarkElementXYZ_ByDirectionComparer(_config.PredefinedParameters.ParameterPositionMinusX, _config));
            var byX = new List<Element> { a, b, c };
            byX.Sort(new SortMarkElementXYZ_ByDirectionComparer(_config.PredefinedParameters.ParameterPositionX, _config));

            // Minus x puts the largest x first (b at 5, c at 3, a at 1); plain x gives the
            // reverse.
            Assert.Equal(new Element[] { b, c, a }, byMinusX);
            Assert.Equal(new Element[] { a, c, b }, byX);
        }

        [Fact]
        public void ElementsNearAPickedChainOfModelLinesAreOrderedCurveByCurveThenAlongEachCurve()
        {
            // The two lines meet at (10, 0) and only the first is selected; the second is expected
            // to be found as the next curve of the chain.
            var first = new ModelCurve(_doc) { GeometryCurve = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0)) };
            new ModelCurve(_doc) { GeometryCurve = Line.CreateBound(new XYZ(10, 10, 0), new XYZ(10, 0, 0)) };
            // onSecond is 0.4 from the second line, while far is 0.3 and near is 0.5 from the
            // first. away is 4 from the first line and 5 from the second, and it lands in no
            // group.
            var onSecond = At(10.4, 5);
            var far = At(8, -0.3);
            var near = At(2, 0.5);
            var away = At(5, 4);
            var uiDoc = new UIDocument(_doc);
            uiDoc.Selection.SetElementIds(new List<ElementId> { first.Id });

            var curves = new SortCurvesDataCollector(new DocumentContainer { Doc = _doc, UiDoc = uiDoc }, 1.0, false)
                .Provide(new List<Element> { onSecond, far, near, away });

            Assert.Equal(2, curves.Count);
            Assert.Equal(new Element[] { near, far }, curves[0].Elements.Select(d => d.Element));
            Assert.Equal(new Element[] { onSecond }, curves[1].Elements.Select(d => d.Element));
            // Each mark is the curve index and the position along that curve, each padded to five
            // digits. near is first on curve 0, far (at x 8) is second, and onSecond is first on
            // curve 1.
            Assert.Equal(new[] { "00000-00000", "00000-00001", "00001-00000" }, curves.SelectMany(c => c.Elements).Select(d => d.SMmark));
        }

        [Theory]
        [InlineData("Level 12", 12)]
        [InlineData("L-2", -2)]
        [InlineData("Roof", null)]
        public void LevelNumberIsTheLastRunOfDigitsInTheLevelName(string levelName, int? expected)
        {
            // The last run of digits in the name is read, keeping a minus sign before it: "L-2"
            // gives -2, and "Roof", with no digits, gives null.
            var level = new Level(_doc) { Name = levelName };
            var element = At(0);
            element.LevelId = level.Id;

            Assert.Equal(expected, Read(element, _config.PredefinedParameters.ParameterLevelNumber));
        }

        [Fact]
        public void RoomNumberComesFromTheRoomAtTheElementElseFromTheSpacesAssociatedRoom()
        {
            // The box from -1 to 1 on every axis contains the element at the origin, so both the
            // space and the room given this box contain it.
            var box = new BoundingBoxXYZ { Min = new XYZ(-1, -1, -1), Max = new XYZ(1, 1, 1) };
            var element = At(0);
            element.Space = new Space(_doc) { BoundingBox = box };
            element.Space.get_Parameter(BuiltInParameter.SPACE_ASSOC_ROOM_NUMBER).Set("S-7");

            Assert.Equal("S-7", Read(element, _config.PredefinedParameters.ParameterRoomNumber));

            // Once a room contains the element, its number 101 is read in place of the space's
            // associated room number.
            var room = new Room(_doc) { BoundingBox = box };
            room.get_Parameter(BuiltInParameter.ROOM_NUMBER).Set("101");

            Assert.Equal("101", Read(element, _config.PredefinedParameters.ParameterRoomNumber));
        }
    }
}
