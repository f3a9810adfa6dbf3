namespace EltaTo.Common.Filtering.Implementations.CriteriaComparers
{
    public static class CriteriaComparersConstants
    {
        /// <summary>
        /// Guid of the comparer in place when no criterion has been chosen.
        /// </summary>
        public const string EmptyCriteriaComparerGuid = "4b0f3c57-2a71-4c1e-9a55-0d6a4b8e0c11";
    }
}
