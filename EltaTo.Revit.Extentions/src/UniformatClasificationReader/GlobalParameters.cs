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

        // Columns of the space function classification table: the class of a row, the row's own
        // subclass (or synonym), both as "code - description", and the row's ID and GUID.
        public const string column_CCSMainClassCode = "Main class code";

        public const string column_CCSSpaceClassCode = "Class code";

        public const string column_CCSSpaceMainClassDescription = "Main class description";

        public const string column_CCSSpaceClassDescription = "Class description";

        public const string column_CCSClassCodeAndDescription = "Main class";

        public const string column_CCSSubClassCodeAndDescription = "Class";

        public const string column_ID = "ID";

        public const string column_GUID = "GUID";

        /// <summary>
        /// The space function classification as last read from the classification web service,
        /// kept in the library folder.
        /// </summary>
        public const string File_CunecoClassificationFileName = "CunecoCCSSpaceFunctionClassification.xml";

        /// <summary>
        /// Where the web service's answer is read from when the library copy cannot be written.
        /// </summary>
        public const string File_CunecoClassificationFileNameTMP = "CunecoCCSSpaceFunctionClassification.tmp.xml";

        /// <summary>
        /// The column of one level of the classification, e.g. "Level 2".
        /// </summary>
        public static string GetLevelNameTitle(string levelTitle, int level)
        {
            return (string.IsNullOrEmpty(levelTitle) ? "Level" : levelTitle) + " " + level;
        }
    }
}
