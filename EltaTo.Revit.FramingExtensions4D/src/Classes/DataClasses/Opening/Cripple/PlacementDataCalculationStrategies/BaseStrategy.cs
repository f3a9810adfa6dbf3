/*
 * Holds the fixed stud count and the flag that selects it, and supplies the default stud count for
 * the strategies that do not override it.
 */
using EltaTo.Utilities;
using EltaTo.Utilities.NumericalUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class BaseStrategy
    {
        private int _fixedNumber;
        private bool _useFixedNumber;

        public BaseStrategy(int fixedNumber, bool useFixedNumber)
        {
            _fixedNumber = fixedNumber;
            _useFixedNumber = useFixedNumber;
        }

        public bool UseFixedNumber
        {
            get { return _useFixedNumber; }
            set { _useFixedNumber = value; }
        }

        public int FixedNumber
        {
            get { return _fixedNumber; }
            set { _fixedNumber = value; }
        }

        /// <summary>
        /// Without a fixed number, the count is the multiples of spacing strictly inside length.
        /// For 48 at 16, floor(3) - 1 = 2, giving 16 and 32. For 50 at 16, that 2 gains one for the
        /// remainder, giving 3 at 16, 32 and 48.
        /// </summary>
        protected virtual int GetCount(double length, double spacing)
        {
            if (_useFixedNumber)
            {
                return _fixedNumber;
            }

            var studCount = (int)System.Math.Floor(length / spacing) - 1;
            studCount = FixCount(length, spacing, studCount);
            return studCount;
        }

        /// <summary>
        /// A negative count is clamped to zero before the remainder adds one, so a length shorter
        /// than the spacing still yields 1 (10 at 16 gives -1, then 0, then 1). The strategies
        /// reset that case to zero themselves.
        /// </summary>
        protected int FixCount(double length, double spacing, int neededCount)
        {
            if (neededCount < 0)
            {
                neededCount = 0;
            }

            if (!DoubleUtilities.IsDoublesEqual(length % spacing, 0))
            {
                neededCount++;
            }

            return neededCount;
        }
    }
}
