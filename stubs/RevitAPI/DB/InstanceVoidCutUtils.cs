// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.InstanceVoidCutUtils, cuts of elements by void family instances (kept as relations).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class InstanceVoidCutUtils
    {
        private const string Kind = "voidcut";

        public static void AddInstanceVoidCut(Document document, Element element, Element cuttingInstance) =>
            document.Relations.Add(Kind, element.Id, cuttingInstance.Id);

        public static bool CanBeCutWithVoid(Element element) => element is HostObject || element is FamilyInstance;

        public static bool IsVoidInstanceCuttingElement(Element element) => element.Document.Relations.Firsts(Kind, element.Id).Any();

        public static ICollection<ElementId> GetCuttingVoidInstances(Element element) => element.Document.Relations.Seconds(Kind, element.Id).ToList();
    }
}
