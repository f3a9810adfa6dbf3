// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Mechanical.MechanicalUtils, utilities of ducts.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Mechanical
{
    public static class MechanicalUtils
    {
        /// <summary>Breaks the duct in two at the point; returns the id of the new duct (from the point to the old end).</summary>
        public static ElementId BreakCurve(Document document, ElementId ductId, XYZ ptBreak)
        {
            if (!(document.GetElement(ductId) is Duct duct))
                throw new Exceptions.ArgumentException("The element is not a duct.");
            return duct.BreakAt(ptBreak);
        }
    }
}
