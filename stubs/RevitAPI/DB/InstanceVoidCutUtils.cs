// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.InstanceVoidCutUtils, cuts of elements by the voids of family instances.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class InstanceVoidCutUtils
    {
        public static void AddInstanceVoidCut(Document document, Element element, Element cuttingInstance)
        {
            if (!element.CuttingVoidInstances.Contains(cuttingInstance.Id))
                element.CuttingVoidInstances.Add(cuttingInstance.Id);
        }

        public static ICollection<ElementId> GetCuttingVoidInstances(Element element) => element.CuttingVoidInstances.ToList();
    }
}
