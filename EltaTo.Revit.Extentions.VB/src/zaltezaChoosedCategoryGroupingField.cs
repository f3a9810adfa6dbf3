namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// A field the counted elements are grouped by: a column of the elements table.
    /// </summary>
    public class zaltezaChoosedCategoryGroupingField
    {
        public string FieldName;
    }
}
