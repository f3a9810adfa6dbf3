/*
 * Tests of SMParameterAnalizer and SMConfig, which gather the parameters offered for sort marks.
 * They cover display names by parameter source, which elements are read for each family or rebar
 * shape, rebar length split into feet and inches, and the predefined space entries. The helpers
 * create every element in the test's own document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class SortMarkParametersTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so no test shares this document.
        /// </summary>
        private readonly Document _doc = new Document();

        private FamilyInstance InstanceOf(Family family)
        {
            var symbol = new FamilySymbol(_doc) { Family = family };
            var instance = new FamilyInstance(_doc);
            // The instance reaches its family only through this type change.
            instance.ChangeTypeId(symbol.Id);
            return instance;
        }

        private Rebar RebarShaped(RebarShape shape, double length)
        {
            var rebar = new Rebar(_doc) { ShapeId = shape.Id };
            // Revit stores lengths in feet, so 5.25 means 5 feet 3 inches.
            rebar.get_Parameter(BuiltInParameter.REBAR_ELEM_LENGTH).Set(length);
            return rebar;
        }

        [Fact]
        public void ParametersOfTheElementsAreOfferedForSortingNamedByWhereTheyStand()
        {
            var element = InstanceOf(new Family(_doc) { Name = "Door" });
            // The external definition carries a GUID and is expected to show as a shared
            // parameter, while the internal one is expected to show as a plain instance parameter.
            element.AddParameter(new ExternalDefinition("Fire Rating", SpecTypeId.String.Text, Guid.NewGuid()), StorageType.String);
            element.AddParameter(new InternalDefinition("Finish", SpecTypeId.String.Text), StorageType.String);
            var typeMark = element.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_MARK);
            // The type mark is placed in the list that is passed as instance parameters to the
            // second call.
            var instanceParameters = new List<Parameter> { typeMark };

            var offered = SMParameterAnalizer.CollectParameters(new SMConfig(), new List<Element> { element });
            // The result of this call is discarded. Only its effect on instanceParameters is
            // checked, which must be left empty.
            SMParameterAnalizer.CollectParameters(new SMConfig(), new List<Element> { element }, null, instanceParameters);

            var shared = offered.Single(p => p.InternalName == "Fire Rating");
            Assert.Equal(SMParameter.ParameterSource.InstanceShared, shared.Source);
            // The source names the prefix: "Instance Shared: " here and "Instance: " for Finish.
            Assert.Equal("Instance Shared: Fire Rating", shared.DisplayName);
            Assert.Equal("Instance: Finish", offered.Single(p => p.InternalName == "Finish").DisplayName);
            Assert.Empty(instanceParameters);
        }

        [Fact]
        public void OneElementIsReadPerFamilyButEveryFurtherRebarShapeIsKept()
        {
            var door = new Family(_doc) { Name = "Door" };
            var firstDoor = InstanceOf(door);
            var secondDoor = InstanceOf(door);
            var straight = new RebarShape(_doc);
            var hooked = new RebarShape(_doc);
            var first = RebarShaped(straight, 1);
            var sameShape = RebarShaped(straight, 2);
            var otherShape = RebarShaped(hooked, 3);

            // The elements are two doors of one family, two rebars of one shape, and one rebar of
            // another shape.
            var read = SMParameterAnalizer.GetElementsWithUniqueObjectTypes(new List<Element> { firstDoor, secondDoor, first, sameShape, otherShape });

            // The second door and sameShape are dropped, and the rest keep their input order.
            Assert.Equal(new Element[] { firstDoor, first, otherShape }, read);
        }

        [Fact]
        public void RebarLengthIsOfferedSplitIntoFeetAndInchesThatCountAsNumbers()
        {
            // The config names the rebar category, cast to long.
            var config = new SMConfig { CategoryId = (long)BuiltInCategory.OST_Rebar };
            var rebar = RebarShaped(new RebarShape(_doc), 5.25);

            var offered = SMParameterAnalizer.CollectParameters(config, new List<Element> { rebar });

            // The split entries are named after the built-in parameter followed by "Feet" or
            // "Inches".
            var feet = offered.Single(p => p.InternalName == "REBAR_ELEM_LENGTHFeet");
            var inches = offered.Single(p => p.InternalName == "REBAR_ELEM_LENGTHInches");
            Assert.Equal("5'", feet.ValueProvider.Provide(rebar));
            // The inches come from 0.25 × 12 = 3.
            Assert.Equal("3\"", inches.ValueProvider.Provide(rebar));
            // The converters turn "5'" and "3\"" back into the numbers 5 and 3.
            Assert.Equal(5, feet.ValueToIntConverter(feet.ValueProvider.Provide(rebar)));
            Assert.Equal(3, inches.ValueToIntConverter(inches.ValueProvider.Provide(rebar)));
        }

        [Fact]
        public void TheSpaceNameEntryReadsTheNameOfTheElementsSpaceAndTheSpaceNumberEntryItsNumber()
        {
            var space = new Space(_doc);
            space.get_Parameter(BuiltInParameter.ROOM_NAME).Set("Office");
            space.get_Parameter(BuiltInParameter.ROOM_NUMBER).Set("101");
            var desk = InstanceOf(new Family(_doc) { Name = "Desk" });
            // The desk's Space is set directly, and the entries are expected to read the name and
            // number through it.
            desk.Space = space;
            var predefined = new SMConfig().PredefinedParameters;

            // The indexer takes the element and three flags, and here the flags are passed as
            // true, false, false.
            Assert.Equal("Office", predefined.ParameterSpaceName[desk, true, false, false].AsString());
            Assert.Equal("101", predefined.ParameterSpaceNumber[desk, true, false, false].AsString());
        }
    }
}
