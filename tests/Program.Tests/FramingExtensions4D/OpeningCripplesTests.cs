/*
 * Checks where cripple studs go above an opening's header. A factory picks a placement strategy
 * from the manager's spacing type and start offset. The strategy turns a header length into a stud
 * count, a spacing and a first offset.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The cripple studs above a header are placed by the spacing kind of the opening's
    /// configuration, on a zone of the header's length.
    /// </summary>
    public class OpeningCripplesTests
    {
        /// <summary>
        /// Builds a strategy from the manager's current settings, so changes made to the manager
        /// after earlier calls are picked up.
        /// </summary>
        private static CripplePlacementData Place(CrippleStudManager manager, double length) =>
            new CriplePlacemendDataCalculationStrategyFactory(manager).Create().CalculateTopCrippleData(length);

        [Fact]
        public void CentredCripplesShareTheSlackAtBothEndsOrSpreadAFixedCountEvenly()
        {
            // For a 48 header with spacing 16, the studs go at 16 and 32, leaving 16 of slack at
            // each end.
            var bySpacing = Place(new CrippleStudManager { SpacingType = CrippleSpacingType.Centered, TopCrippleStudSpacing = 16 }, 48);
            Assert.Equal(2, bySpacing.NeededCount);
            Assert.Equal(16, bySpacing.StartOffset, 6);

            // With DistributeBySpacing off, three studs spread over 48 give a spacing of 12, at
            // 12, 24 and 36, with 12 left at both ends.
            var byCount = Place(new CrippleStudManager { SpacingType = CrippleSpacingType.Centered, DistributeBySpacing = false, StudCount = 3 }, 48);
            Assert.Equal(3, byCount.NeededCount);
            Assert.Equal(12, byCount.Spacing, 6);
            Assert.Equal(12, byCount.StartOffset, 6);

            // A header of 10 is shorter than one spacing of 16, so no cripple is placed.
            var tooShort = Place(new CrippleStudManager { SpacingType = CrippleSpacingType.Centered, TopCrippleStudSpacing = 16 }, 10);
            Assert.Equal(0, tooShort.NeededCount);
        }

        [Fact]
        public void CripplesFromTheStartBeginOneSpacingInUnlessAnOffsetIsSet()
        {
            var manager = new CrippleStudManager { SpacingType = CrippleSpacingType.FromStart, TopCrippleStudSpacing = 16 };
            Assert.IsType<FromStartStrategy>(new CriplePlacemendDataCalculationStrategyFactory(manager).Create());
            // Without an offset the first stud is one spacing in, at 16, followed by 32 and 48,
            // which gives three studs within 50.
            var fromStart = Place(manager, 50);
            Assert.Equal(16, fromStart.StartOffset, 6);
            Assert.Equal(3, fromStart.NeededCount);

            // Setting StartOffset makes the factory choose the offset strategy instead.
            manager.StartOffset = 2;
            Assert.IsType<OffsetFromStartStrategy>(new CriplePlacemendDataCalculationStrategyFactory(manager).Create());
            // The studs go at 2, 18 and 34. The next one, at 50, would fall on the end of the
            // header and is not counted.
            var withOffset = Place(manager, 50);
            Assert.Equal(2, withOffset.StartOffset, 6);
            Assert.Equal(3, withOffset.NeededCount);
        }
    }
}
