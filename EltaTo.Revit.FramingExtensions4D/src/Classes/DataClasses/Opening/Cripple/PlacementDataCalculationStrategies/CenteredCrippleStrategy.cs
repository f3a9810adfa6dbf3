/*
 * Places an odd number of studs so one falls on the middle of the zone, with the rest at the
 * configured spacing and the leftover split between both ends. The count comes from the GetCount
 * override. With a fixed number the base count is used and the studs split the length into equal
 * gaps.
 */
using EltaTo.Utilities;
using EltaTo.Utilities.NumericalUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class CenteredCrippleStrategy : BaseStrategy, ICalculateCrippleData
    {
        private double _spacing;

        public CenteredCrippleStrategy(CrippleStudManager crippleManager, bool isBottom = false) : base(crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
            if (isBottom)
            {
                _spacing = crippleManager.BottomCrippleStudSpacing;
            }
        }

        public CenteredCrippleStrategy(double spacing, int fixedNumber, bool useFixedNumber) : base(fixedNumber, useFixedNumber)
        {
            _spacing = spacing;
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            double offset;
            var neededCount = GetCount(length, _spacing);

            // With an odd count n, the middle stud lands at offset + (n - 1) / 2 * spacing, which
            // equals length / 2. For 48 at 16: count 3, offset (48 - 32) / 2 = 8, studs at 8, 24
            // and 40.
            if (!UseFixedNumber)
            {
                double topSectionLength = (neededCount - 1) * _spacing;
                
                offset = (length - topSectionLength) / 2;
                // A zone shorter than the spacing gets no studs, although GetCount returned 1.
                if (length < _spacing)
                {
                    neededCount = 0;
                }
            }
            else
            {
                // n studs make n + 1 equal gaps, so 3 studs over 48 give spacing and offset 12.
                // The computed spacing replaces the stored one.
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

        protected override int GetCount(double length, double spacing)
        {
            if (UseFixedNumber)
            {
                return base.GetCount(length, spacing);
            }

            int result;

            double split = length / spacing;

            // If IsZero accepts the fraction, a value just above an integer, such as 3.0000001,
            // drops to 3 because the ceiling is almost a whole step away; an exact integer stays
            // as it is.
            if (DoubleUtilities.IsZero(split % 1))
            {
                if ((int)System.Math.Ceiling(split) - split > 0.5)
                    split = System.Math.Floor(split);
                else
                    split = System.Math.Ceiling(split);
            }


            // Up to two spacings gives one centered stud. Otherwise floor(split) + 1 is made odd
            // by subtracting one when even: split 3 gives 4, then 3, while split 4.5 gives 5.
            if (DoubleUtilities.IsLessOrEqual(split, 2))
            {
                result = 1;
            }
            else
            {
                result = (int)System.Math.Floor(split) + 1;
                if (NumberUtils.IsEven(result))
                    result--;
            }

            if (result < 0)
                result = 0;

            return result;
        }
    }
}
