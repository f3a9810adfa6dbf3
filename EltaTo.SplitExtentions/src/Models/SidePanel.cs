namespace EltaTo.SplitExtentions.Models
{
    /// <summary>
    /// The record a created side panel carries, saved as XML in its created panel entity.
    /// </summary>
    public class SidePanel
    {
        /// <summary>
        /// UniqueId of the roof the panel was cut from.
        /// </summary>
        public string HostGUID { get; set; }
    }
}
