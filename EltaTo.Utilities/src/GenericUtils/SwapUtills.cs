namespace EltaTo.Utilities.GenericUtils
{
    /// <summary>
    /// Exchanges two values of any kind.
    /// </summary>
    public static class SwapUtills
    {
        public static void Swap<T>(ref T first, ref T second)
        {
            T kept = first;
            first = second;
            second = kept;
        }
    }
}
