namespace EltaTo.Global
{
    /// <summary>
    /// Names shared by the tools of the suite.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// The sub-product name the Smart Views tool runs under, and the name of its settings folder.
        /// </summary>
        public const string ToolNameSmartViews = "Smart Views";
    }
}
