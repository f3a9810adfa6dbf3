namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Tag of a grouping node of a browser tree: the grouping field the node's level stands for and
    /// the field value of its rows.
    /// </summary>
    public class BidBrowserTreeViewTag
    {
        public string FieldName;

        public string Value;
    }
}
