/*
 * Declares the members of one parameter record, all read-write and named in snake_case.
 */
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.BIDGUI.Interfaces
{
    /// <summary>
    /// This interface define format of Parameter data from REST Api request
    /// </summary>
    public interface IBimParameter
    {
        bool read_only { get; set; }
        bool instance { get; set; }
        string name { get; set; }
        string value_type { get; set; }
        string units { get; set; }
        string group { get; set; }
        int[] categories { get; set; }
        Dictionary<string, object> metadata { get; set; }
        /// <summary>
        /// Nullable, so a record can exist without a numeric id.
        /// </summary>
        int? id { get; set; }
        string reference_id { get; set; }
    }
}
