namespace EltaTo.Revit.Extentions.Common.Controls.Modify3.Classes
{
    /// <summary>
    /// Tag of a grouping node of the openings tree: the grouping field and the value of its rows.
    /// </summary>
    public class TreeViewTag
    {
        public string FieldName;

        public string Value;
    }
}
