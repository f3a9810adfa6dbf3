using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class FamilyInstanceExtensions
    {
        /// <summary>
        /// The family instances nested in the instance.
        /// </summary>
        public static List<Element> GetSubComponents(this FamilyInstance fi)
        {
            return fi.GetSubComponentIds().Select(id => fi.Document.GetElement(id)).Where(x => x != null).ToList();
        }
    }
}
