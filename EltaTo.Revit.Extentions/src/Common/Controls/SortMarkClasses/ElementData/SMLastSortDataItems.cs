namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData
{
    /// <summary>
    /// The named values of SMLastSortData.
    /// </summary>
    public class SMLastSortDataItems : List<SMLastSortDataItem>
    {
        public bool ContainsKey(string name)
        {
            return this.Any(x => x.Name == name);
        }

        /// <summary>Null when there is no value of that name.</summary>
        public string GetValue(string name)
        {
            return this.FirstOrDefault(x => x.Name == name)?.Value;
        }
    }
}
