/*
 * Places studs from a fixed start offset at the configured spacing; the offset is reported
 * unchanged and only the count depends on the length.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class OffsetFromStartStrategy : BaseStrategy, ICalculateCrippleData
    {
        private readonly double _spacing;
        private readonly double _startOffset;

        public OffsetFromStartStrategy(CrippleStudManager crippleManager) : base(crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
            _startOffset = crippleManager.StartOffset;
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            return new CripplePlacementData(
                GetCount(length, _spacing),
                _startOffset,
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

            // Counts the positions offset + k * spacing strictly before the end. For 50 with
            // offset 4 at 16, 46 remains, floor 2 plus one for the remainder, so 3 studs at 4, 20
            // and 36. With 52 the remainder is zero and a stud at 52 itself is not counted.
            length -= _startOffset;
            var studCount = (int)System.Math.Floor(length / spacing);
            studCount = FixCount(length, spacing, studCount);
            return studCount;
        }
    }
}
