namespace EltaTo.SplitExtentions.Models
{
    /// <summary>
    /// The record kept for a split host in the document; one record per HostGuid.
    /// </summary>
    public class HostInfo
    {
        public string HostGuid { get; set; }
    }
}
