using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Finds tag types and places independent tags.
    /// </summary>
    public static class IndependentTagUtils
    {
        /// <summary>
        /// The tag type of the document with the unique id given, or, when there is none, the one
        /// named "family : type" as given; null when neither is found. Found types are kept in the
        /// cache under the unique id, so a later lookup of the same id does not search again.
        /// </summary>
        public static T FindTagFamilySymbol<T>(Dictionary<string, T> cashedSymbols, Document doc, string uniqueId, string name)
            where T : ElementType
        {
            if (uniqueId != null && cashedSymbols.TryGetValue(uniqueId, out var cashed) && cashed.IsValidObject)
                return cashed;

            var symbol = string.IsNullOrEmpty(uniqueId) ? null : doc.GetElement(uniqueId) as T;

            if (symbol == null && !string.IsNullOrEmpty(name))
            {
                symbol = new FilteredElementCollector(doc)
                    .WhereElementIsElementType()
                    .OfType<T>()
                    .FirstOrDefault(x => x.FamilyName + " : " + x.Name == name);
            }

            if (symbol != null && uniqueId != null)
                cashedSymbols[uniqueId] = symbol;

            return symbol;
        }

        /// <summary>
        /// Tags the element in the view with the tag type given, the tag head at the point; an
        /// element of a linked document is tagged through its link instance.
        /// </summary>
        public static IndependentTag CreateTag(Document doc, ElementId tagTypeId, View view, Element element, bool addLeader,
            TagOrientation tagOrientation, XYZ point, RevitLinkInstance linkInstance)
        {
            var reference = new Reference(element);

            if (linkInstance != null)
                reference = reference.CreateLinkReference(linkInstance);

            return IndependentTag.Create(doc, tagTypeId, view.Id, reference, addLeader, tagOrientation, point);
        }
    }
}
