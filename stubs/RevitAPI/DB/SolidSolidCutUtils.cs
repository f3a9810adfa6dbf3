// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SolidSolidCutUtils, cuts between solids of elements (kept as relations, no solid modelling).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class SolidSolidCutUtils
    {
        private const string Kind = "solidcut";

        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid) =>
            document.Relations.Add(Kind, solidToBeCut.Id, cuttingSolid.Id);

        /// <summary>
        /// The split flag is ignored here; no solid is cut or split, only the pair of ids is
        /// recorded.
        /// </summary>
        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid, bool splitFacesOfCuttingSolid) =>
            AddCutBetweenSolids(document, solidToBeCut, cuttingSolid);

        public static bool IsAllowedForSolidCut(Element element) => element is HostObject || element is FamilyInstance;

        public static void RemoveCutBetweenSolids(Document document, Element first, Element second)
        {
            document.Relations.Remove(Kind, first.Id, second.Id);
            document.Relations.Remove(Kind, second.Id, first.Id);
        }

        public static ICollection<ElementId> GetCuttingSolids(Element element) => element.Document.Relations.Seconds(Kind, element.Id).ToList();
    }
}
