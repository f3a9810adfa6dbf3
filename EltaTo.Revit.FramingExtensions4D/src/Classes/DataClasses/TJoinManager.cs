using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The T joins of a frame: one for each wall that meets the frame along its length.
    /// </summary>
    public class TJoinManager
    {
        public List<TJoinInfo> TJoins { get; set; } = new List<TJoinInfo>();
    }
}
