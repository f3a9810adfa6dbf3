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

        /// <summary>
        /// The direction the instance faces (for a beam: across it, to its front side).
        /// </summary>
        public static XYZ GetFacingOrientation(this FamilyInstance fi)
        {
            return fi.FacingOrientation;
        }
    }
}
