/*
 * Places studs at the configured spacing, counted with the base rule and laid out back from the
 * zone's end, and reports where the first one sits from the start.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class FromEndStartegy : BaseStrategy, ICalculateCrippleData
    {
        private readonly double _spacing;

        public FromEndStartegy(CrippleStudManager crippleManager) : base(crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            double startOffset = _spacing;
            var neededCount = GetCount(length, _spacing);
            if (length < _spacing && !UseFixedNumber)
            {
                neededCount = 0;
            }

            // The first stud sits n spacings before the end, so 50 at 16 gives 3 studs and offset
            // 2 (2, 18, 34). With no studs, the offset stays at one spacing.
            if (neededCount > 0)
            {
                double topSectionLength = neededCount * _spacing;
                startOffset = length - topSectionLength;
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
