namespace EltaTo.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// The outline (profile) of a framed host in its own plane.
    /// </summary>
    public static class BaseProfileManager
    {
        /// <summary>
        /// Set by the framing tools at start: a temporary change made to read a host's profile is
        /// taken back by rolling it back rather than by regenerating the document.
        /// </summary>
        public static bool OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK;
    }
}
