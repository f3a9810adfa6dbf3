// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.JoinGeometryUtils, joined geometry of elements (kept as relations, no solid modelling).
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class JoinGeometryUtils
    {
        private const string Kind = "join";

        public static void JoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            if (AreElementsJoined(document, firstElement, secondElement))
                throw new Exceptions.ArgumentException("The elements are already joined.");
            document.Relations.Add(Kind, firstElement.Id, secondElement.Id);
        }

        public static bool AreElementsJoined(Document document, Element firstElement, Element secondElement) =>
            document.Relations.Contains(Kind, firstElement.Id, secondElement.Id) || document.Relations.Contains(Kind, secondElement.Id, firstElement.Id);
    }
}
