/*
 * Wraps a list of missing-type log items for display, kept ordered by message, with a project name
 * that starts empty.
 */
using System.Linq;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    /// <summary>
    /// Framing  Missing Types Loger Vm
    /// </summary>
    public class FramingMissingTypesLogerVm
    {
        public List<AssemblyErrorLogItemFraming> LogItems = FramingMissingTypesErrorLoger.LogItems;

        public string ProjectName { get; set; } = "";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logItems"></param>
        public FramingMissingTypesLogerVm(List<AssemblyErrorLogItemFraming> logItems)
        {
            LogItems = logItems;
            // OrderBy is stable and ToList builds a new list, so items with equal messages keep
            // their input order and the caller's list is not reordered.
            LogItems = LogItems.OrderBy(x => x.Message).ToList();
        }
    }
}
