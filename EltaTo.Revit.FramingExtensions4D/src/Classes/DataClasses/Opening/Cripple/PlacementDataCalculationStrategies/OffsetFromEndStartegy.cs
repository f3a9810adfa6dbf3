/*
 * Places studs back from the zone's end: the last stud sits StartOffset before the end and the
 * rest follow toward the start at the configured spacing. The result's StartOffset is where the
 * first stud lies from the start.
 */
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class OffsetFromEndStartegy : BaseStrategy, ICalculateCrippleData
    {
        private readonly double _spacing;
        private readonly double _startOffset;

        public OffsetFromEndStartegy(CrippleStudManager crippleManager) : base(crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
            _startOffset = crippleManager.StartOffset;
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            int neededCount = 0;
            double startOffset = _startOffset;

            if (UseFixedNumber)
            {
                // With 3 fixed studs over 50, offset 4 and spacing 16, the first lands at 46 - 32
                // = 14. When the studs do not fit, the first position falls back to (length -
                // offset) modulo the spacing.
                neededCount = FixedNumber;
                startOffset = length - _startOffset;
                startOffset -= (neededCount - 1) * _spacing;
                if (startOffset < 0)
                {
                    startOffset = (length - _startOffset) % _spacing;
                }
            }
            else
            {
                // For 50 with offset 4 at 16, 46 remains, the base count is 2 and the first stud
                // is at 46 - 32 = 14. The count then rises to 3 for the stud at 46, giving 14, 30
                // and 46. If nothing remains, there are no studs and the configured offset is
                // reported.
                var subtraction = length - _startOffset;

                if (DoubleUtilities.IsMoreThenZero(subtraction))
                {
                    neededCount = GetCount(subtraction, _spacing);

                    var topSectionLength = neededCount * _spacing;

                    startOffset = subtraction - topSectionLength;
                    neededCount++;
                }
            }

            return new CripplePlacementData(
                neededCount,
                startOffset,
                _spacing,
                length,
                UseFixedNumber
                );
        }
    }
}
