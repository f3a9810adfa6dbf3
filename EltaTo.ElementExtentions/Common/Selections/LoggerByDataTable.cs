namespace EltaTo.ElementExtentions.Common.Selections
{
    /// <summary>
    /// A log kept as table rows; the element a row tells of is kept in its element column.
    /// </summary>
    public class LoggerByDataTable
    {
        public const string ColumnName_ElementObject = "ElementObject";
    }
}
