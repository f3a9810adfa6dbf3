namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData
{
    /// <summary>
    /// One named text of SMElementData as it is written into the element's storage.
    /// </summary>
    public class SMElementDataItem
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
