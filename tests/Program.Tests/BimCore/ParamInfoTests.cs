/*
 * Tests how a parameter description reads and writes an element's value, and how it is matched
 * against others. Each test builds elements with the shared model helpers and wraps one of their
 * parameters, using the second argument as its uid. It then checks what the comparer treats as
 * duplicates, which elements the description is valid for, and how values pass through converters.
 * Two tests cover a calculated parameter that is later attached to a real one: that parameter
 * first answers from its own value provider and afterwards from the real parameter.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Comparers;
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Common.ValueConverter;
using Xunit;
using static Program.Tests.BimCore.Model;

namespace Program.Tests.BimCore
{
    public class ParamInfoTests
    {
        /// <summary>
        /// Each xUnit test runs on a new instance of this class, so every test gets its own fresh
        /// document.
        /// </summary>
        private readonly Document doc = new Document();

        [Fact]
        public void ParamInfosOfTheSameParameterOnTwoElementsAreOneForTheComparer()
        {
            var wall = ElementWith(doc, "Width", StorageType.Double, 2.5);
            var beam = ElementWith(doc, "Width", StorageType.Double, 0.2);
            // Only the beam carries "Mark", so that description is a second, distinct entry when
            // the list is made distinct.
            var mark = AddParameter(beam, new InternalDefinition("Mark", null), StorageType.String, "B1");

            var widthOfWall = ParamInfoOf(wall.GetParameters("Width")[0], "width");
            var widthOfBeam = ParamInfoOf(beam.GetParameters("Width")[0], "width");
            var markOfBeam = ParamInfoOf(mark, "mark");

            // Distinct keeps the first element of each group the comparer calls equal. Both width
            // descriptions have the uid "width", so the later one from the beam is dropped and the
            // order of the rest is kept.
            var distinct = new IParamInfo[] { widthOfWall, markOfBeam, widthOfBeam }.Distinct(new ParamInfoComaparer()).ToList();

            Assert.Equal(new IParamInfo[] { widthOfWall, markOfBeam }, distinct);
            // The description made from the wall's parameter still reads the beam's value, 0.2,
            // when it is given the beam: it looks the value up on whatever element it is handed.
            Assert.Equal(0.2, widthOfWall[new TestBimElement(beam)]);
            Assert.Equal("B1", markOfBeam[new TestBimElement(beam)]);
        }

        [Fact]
        public void EqualsMatchesAnAlternativeUidButTheComparerFollowsThePrimaryUidOnly()
        {
            var width = ParamInfoOf(ElementWith(doc, "Width", StorageType.Double, 1.0).GetParameters("Width")[0], "width");
            var breite = ParamInfoOf(ElementWith(doc, "Breite", StorageType.Double, 1.0).GetParameters("Breite")[0], "breite");
            // Only breite gains the extra uid, so the match in the next lines works from breite's
            // side.
            breite.AlternativeUids.Add("width");

            // Equals also accepts a match on an alternative uid, while the comparer below looks
            // only at the primary uids, "width" and "breite", so it calls them different.
            Assert.True(width.Equals(breite));
            Assert.True(breite.SameOrAlternativeUid("width"));
            Assert.False(new ParamInfoComaparer().Equals(width, breite));
            // Two nulls count as equal and one null against a description does not, so the
            // comparer can take null entries.
            Assert.True(new ParamInfoComaparer().Equals(null, null));
            Assert.False(new ParamInfoComaparer().Equals(width, null));
        }

        [Fact]
        public void UiValuesPassTheConvertersApiValuesDoNot()
        {
            var e = ElementWith(doc, "Length", StorageType.Double, 1.0);
            var bim = new TestBimElement(e);
            var pi = ParamInfoOf(e.GetParameters("Length")[0], "length");
            // Reading for display applies the from-API converter: the stored 1.0 times 4 gives
            // 4.0.
            pi.ValueConverterFromApi = new Scale(4);
            pi.ValueConverterToApi = new Scale(0.25);

            Assert.Equal(4.0, pi[bim, apiValue: false]);
            Assert.Equal(1.0, pi[bim]);

            // Writing a display value goes through the to-API converter: 10.0 times 0.25 stores
            // 2.5. A plain write, as on the next lines, stores 3.0 unchanged.
            pi[bim, apiValue: false] = 10.0;
            Assert.Equal(2.5, e.GetParameters("Length")[0].AsDouble());

            pi[bim] = 3.0;
            Assert.Equal(3.0, e.GetParameters("Length")[0].AsDouble());
        }

        [Fact]
        public void AParamInfoIsValidOnlyForElementsThatCarryItsParameter()
        {
            var e = ElementWith(doc, "Width", StorageType.Double, 1.0);
            var other = ElementWith(doc, "Height", StorageType.Double, 1.0);
            var pi = ParamInfoOf(e.GetParameters("Width")[0], "width");

            Assert.True(pi.IsValidForElement(new TestBimElement(e)));
            Assert.False(pi.IsValidForElement(new TestBimElement(other)));
            Assert.False(pi.IsValidForElement(null));
            // A description made only from a uid and a name is tied to no parameter, so it is not
            // valid even for an element that has "Width", and reading it gives null.
            Assert.False(new ParamInfo("uid", "Width").IsValidForElement(new TestBimElement(e)));
            Assert.Null(new ParamInfo("uid", "Width")[new TestBimElement(e)]);
        }

        [Fact]
        public void ACalculatedParameterMatchesARealOneByAlternativeNameAndStandsForItOnceAttached()
        {
            var e = ElementWith(doc, "Width", StorageType.Double, 2.0);
            var bim = new TestBimElement(e);
            var real = ParamInfoOf(e.GetParameters("Width")[0], "width", ParameterSource.Instance);
            var calculated = new ParamInfoCustom
            {
                Uid = "calculated-width",
                Name = "Calculated width",
                Source = ParameterSource.CalculatedInstance,
                AlternativeNames = new List<string> { "Width" },
                PropertyValueProvider = b => 7.0,
            };

            // The calculated parameter matches the real one through its alternative name "Width"
            // while the real one's source is Instance. Once that source becomes Type, the match
            // fails, so the sources must fit together as well.
            Assert.True(calculated.Equals(real));
            real.Source = ParameterSource.Type;
            Assert.False(calculated.Equals(real));
            // Before it is attached, the value comes from PropertyValueProvider, which gives 7.0
            // whatever the element holds.
            Assert.Equal(7.0, calculated[bim]);

            // Attaching makes the calculated parameter stand for the real one: it reads the real
            // 2.0, takes the uid "width", gives its own uid to the real one as an alternative, and
            // marks its name source with a trailing "*".
            calculated.SetActualParamInfo(real);

            Assert.Equal(2.0, calculated[bim]);
            Assert.Equal("width", calculated.Uid);
            Assert.True(real.SameOrAlternativeUid("calculated-width"));
            Assert.Equal("Width*", calculated.NameSource);
        }

        [Fact]
        public void TheOriginalBuiltInParameterStaysApartFromTheAttachedRealOne()
        {
            var real = ParamInfoOf(ElementWith(doc, "Width", StorageType.Double, 2.0).GetParameters("Width")[0], "width");
            real.BiP = BuiltInParameter.FAMILY_WIDTH_PARAM;
            var calculated = new ParamInfoCustom { Uid = "calculated-width", OriginalBiP = BuiltInParameter.GENERIC_WIDTH };

            // OriginalBiP keeps the calculated parameter's own built-in parameter after attaching.
            // Setting it later does not reach the real parameter's BiP.
            calculated.SetActualParamInfo(real);
            Assert.Equal(BuiltInParameter.GENERIC_WIDTH, calculated.OriginalBiP);

            calculated.OriginalBiP = BuiltInParameter.RBS_CURVE_WIDTH_PARAM;
            Assert.Equal(BuiltInParameter.RBS_CURVE_WIDTH_PARAM, calculated.OriginalBiP);
            Assert.Equal(BuiltInParameter.FAMILY_WIDTH_PARAM, real.BiP);
        }

        /// <summary>
        /// Converter that multiplies by a fixed factor. It expects a boxed double and ignores
        /// appendUnitSymbol.
        /// </summary>
        private class Scale : IValueConverter<object, object>
        {
            private readonly double factor;

            public Scale(double factor)
            {
                this.factor = factor;
            }

            public object Convert(object value, bool appendUnitSymbol)
            {
                return (double)value * factor;
            }
        }
    }
}
