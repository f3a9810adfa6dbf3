/*
 * Divides the zone into equal bays and puts one stud in the middle of each. GetCount picks the bay
 * count and the spacing becomes length divided by it. CenteredStrategy supplies the result, then
 * StartOffset and NeededCount are overwritten.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class CenteredMaxSpacingStrategy : BaseStrategy, ICalculateCrippleData
    {
        private double _spacing;

        public CenteredMaxSpacingStrategy(CrippleStudManager crippleManager, bool isBottom = false) : base(crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
            if (isBottom)
            {
                _spacing = crippleManager.BottomCrippleStudSpacing;
            }
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            var neededCount = GetCount(length, _spacing);
            // For 48 at 16, ratio 3 gives 4 bays of 12. CenteredStrategy returns 3 studs, then the
            // offset becomes 6 and the count 4, so the studs sit at 6, 18, 30 and 42.
            _spacing = length / neededCount;
            var calculateTopCrippleData = new CenteredStrategy(_spacing, FixedNumber, UseFixedNumber).CalculateTopCrippleData(length);
            calculateTopCrippleData.StartOffset = calculateTopCrippleData.Spacing / 2;
            calculateTopCrippleData.NeededCount = neededCount;
            return calculateTopCrippleData;
        }

        protected override int GetCount(double length, double spacing)
        {
            if (UseFixedNumber)
            {
                return base.GetCount(length, spacing);
            }

            int studCount;
            // Below 1.5 spacings the count is rounded down, so a 20 zone at 16 gets one bay and
            // one stud at 10 rather than two bays of 10.
            if (length / spacing < 1.5)
            {
                studCount = (int)System.Math.Floor(length / spacing);
            }
            else
            {
                studCount = (int)System.Math.Floor(length / spacing) + 1;
            }

            if (studCount < 0)
            {
                studCount = 0;
            }

            return studCount;
        }
    }
}
