namespace EltaTo.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>
    /// Column names of the classification tables.
    /// </summary>
    public static class GlobalParameters
    {
        public const string Column_Code = "Code";

        public const string Column_Title = "Title";

        public const string Column_Category = "Category";

        /// <summary>
        /// The category filter's entry that lets every category through.
        /// </summary>
        public const string All_CategoryName = "<All>";

        /// <summary>
        /// The column of one level of the classification, e.g. "Level 2".
        /// </summary>
        public static string GetLevelNameTitle(string levelTitle, int level)
        {
            return (string.IsNullOrEmpty(levelTitle) ? "Level" : levelTitle) + " " + level;
        }
    }
}
