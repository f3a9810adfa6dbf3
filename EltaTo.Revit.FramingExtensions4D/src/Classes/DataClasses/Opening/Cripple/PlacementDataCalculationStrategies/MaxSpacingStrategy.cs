/*
 * Without a fixed number, the bay count is one more than the whole spacings that fit, so the
 * resulting spacing is below the configured one. The studs are then centered by CenteredStrategy
 * at that spacing.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class MaxSpacingStrategy : BaseStrategy, ICalculateCrippleData
    {
        private double _spacing;
        private readonly bool _distributeBySpacing;

        public MaxSpacingStrategy(CrippleStudManager crippleManager, bool isBottom = false) : base(crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
            _distributeBySpacing = crippleManager.DistributeBySpacing;
            if (isBottom)
            {
                _spacing = crippleManager.BottomCrippleStudSpacing;
            }
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            // For 48 at 16: 4 bays of 12, and CenteredStrategy returns studs at 12, 24 and 36. For
            // 50 at 16: bays of 12.5 and studs at 12.5, 25 and 37.5. For 10 at 16: one bay of 10
            // and no stud.
            var neededCount = GetCount(length, _spacing);
            // One bay at least, so the division below has a non-zero divisor.
            if (neededCount == 0 && !UseFixedNumber)
            {
                neededCount = 1;
            }
            _spacing = length / neededCount;
            return new CenteredStrategy(_spacing, FixedNumber, UseFixedNumber).CalculateTopCrippleData(length);
        }

        protected override int GetCount(double length, double spacing)
        {
            if (UseFixedNumber)
            {
                return base.GetCount(length, spacing);
            }

            var studCount = (int)System.Math.Floor(length / spacing) + 1;
            if (studCount < 0)
            {
                studCount = 0;
            }

            return studCount;
        }
    }
}
