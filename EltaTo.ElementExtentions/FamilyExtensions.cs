using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions
{
    public static class FamilyExtensions
    {
        /// <summary>
        /// Brings the family with all its types into the other document and gives back its copy
        /// there; null when nothing was copied. Needs an open transaction in the other document.
        /// </summary>
        public static Family LoadFamilyToOtherDocument(this Family family, Document otherDocument)
        {
            var ids = new List<ElementId> { family.Id };
            ids.AddRange(family.GetFamilySymbolIds());
            var copies = ElementTransformUtils.CopyElements(family.Document, ids, otherDocument, null, new CopyPasteOptions());
            return copies.Select(otherDocument.GetElement).OfType<Family>().FirstOrDefault();
        }
    }
}
