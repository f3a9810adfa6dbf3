using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ElementCutExtensions
    {
        /// <summary>
        /// True when the cutting element has voids that can cut the element and the element can
        /// be cut by them.
        /// </summary>
        public static bool CantCutVoids(this Element element, Element cuttingElement)
        {
            return element.Id != cuttingElement.Id
                && InstanceVoidCutUtils.CanBeCutWithVoid(element)
                && InstanceVoidCutUtils.IsVoidInstanceCuttingElement(cuttingElement);
        }

        /// <summary>
        /// True when the cutting element's solid can cut the element's: two different elements
        /// that both take solid cuts.
        /// </summary>
        public static bool CantCutSolids(this Element element, Element cuttingElement)
        {
            return element.Id != cuttingElement.Id
                && SolidSolidCutUtils.IsAllowedForSolidCut(element)
                && SolidSolidCutUtils.IsAllowedForSolidCut(cuttingElement);
        }
    }
}
