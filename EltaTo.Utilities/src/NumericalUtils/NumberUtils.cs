namespace EltaTo.Utilities.NumericalUtils
{
    /// <summary>
    /// Parity of whole numbers.
    /// </summary>
    public static class NumberUtils
    {
        public static bool IsEven(int value)
        {
            return value % 2 == 0;
        }

        public static bool IsOdd(int value)
        {
            return !IsEven(value);
        }
    }
}
