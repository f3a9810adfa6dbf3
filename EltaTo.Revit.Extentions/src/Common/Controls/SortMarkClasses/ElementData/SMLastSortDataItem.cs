namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData
{
    /// <summary>
    /// One named value of the last sort mark run.
    /// </summary>
    public class SMLastSortDataItem
    {
        public SMLastSortDataItem()
        {
        }

        public SMLastSortDataItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
