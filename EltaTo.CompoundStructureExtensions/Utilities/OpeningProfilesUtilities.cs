namespace EltaTo.CompoundStructureExtensions.Utilities
{
    /// <summary>
    /// The outlines of a host's openings.
    /// </summary>
    public static class OpeningProfilesUtilities
    {
        /// <summary>
        /// Set by the framing tools at start: a temporary change made to read an opening's outline
        /// is taken back by rolling it back rather than by regenerating the document.
        /// </summary>
        public static bool OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK;
    }
}
