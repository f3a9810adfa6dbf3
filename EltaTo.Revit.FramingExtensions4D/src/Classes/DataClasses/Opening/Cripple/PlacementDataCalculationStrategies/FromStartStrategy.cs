/*
 * Places studs every spacing from the zone's start, beginning one spacing in, with the base stud
 * count: 50 at 16 gives 3 studs at 16, 32 and 48, while 48 gives 2 at 16 and 32. A zone shorter
 * than the spacing gets none unless a fixed number is used.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class FromStartStrategy : BaseStrategy, ICalculateCrippleData
    {
        private readonly double _spacing;

        public FromStartStrategy(CrippleStudManager crippleManager) : base(crippleManager.StudCount, !crippleManager.DistributeBySpacing)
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
