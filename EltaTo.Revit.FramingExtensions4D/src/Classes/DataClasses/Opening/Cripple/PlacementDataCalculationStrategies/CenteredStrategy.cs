/*
 * Spreads studs at the configured spacing using the base stud count and centers the group in the
 * zone; with a fixed number the studs split the length into equal gaps. MaxSpacingStrategy and
 * CenteredMaxSpacingStrategy build one with their recomputed spacing.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class CenteredStrategy : BaseStrategy, ICalculateCrippleData
    {
        private double _spacing;

        public CenteredStrategy(CrippleStudManager crippleManager, bool isBottom = false) : base(crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
            if (isBottom)
            {
                _spacing = crippleManager.BottomCrippleStudSpacing;
            }
        }

        public CenteredStrategy(double spacing, int fixedNumber, bool useFixedNumber) : base(fixedNumber, useFixedNumber)
        {
            _spacing = spacing;
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            double offset;
            var neededCount = GetCount(length, _spacing);

            if (!UseFixedNumber)
            {
                // The group spans n - 1 spacings and the rest is halved at each end. For 50 at 16:
                // count 3, span 32, offset 9, studs at 9, 25 and 41.
                double topSectionLength = (neededCount - 1) * _spacing;
                offset = (length - topSectionLength) / 2;
                // The base count of 1 for a zone shorter than the spacing is overridden to 0.
                if (length < _spacing)
                {
                    neededCount = 0;
                }
            }
            else
            {
                // n + 1 equal gaps; the stored spacing is replaced with the computed value.
                _spacing = length / (neededCount + 1);
                offset = _spacing;
            }

            return new CripplePlacementData(
                neededCount,
                offset,
                _spacing,
                length,
                UseFixedNumber
                );
        }
    }
}
