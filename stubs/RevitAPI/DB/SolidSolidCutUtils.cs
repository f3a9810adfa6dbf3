// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SolidSolidCutUtils, cuts of one element's solid by another's.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class SolidSolidCutUtils
    {
        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid)
        {
            if (!solidToBeCut.CuttingSolids.Contains(cuttingSolid.Id))
                solidToBeCut.CuttingSolids.Add(cuttingSolid.Id);
        }

        public static ICollection<ElementId> GetCuttingSolids(Element element) => element.CuttingSolids.ToList();
    }
}
