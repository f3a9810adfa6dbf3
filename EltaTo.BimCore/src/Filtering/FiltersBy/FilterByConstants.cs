namespace EltaTo.BimCore.Filtering.FiltersBy
{
    public static class FilterByConstants
    {
        /// <summary>
        /// Guid of the filter-by in place when nothing has been chosen.
        /// </summary>
        public const string EmptyFilterByGuid = "9d3e6a0b-5f2c-4b7e-8c1d-27f4e6a1b903";
    }
}
