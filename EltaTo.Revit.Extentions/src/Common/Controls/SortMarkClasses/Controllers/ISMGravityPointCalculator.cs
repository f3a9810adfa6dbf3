/*
 * Contract that computes a string result from one Revit element.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    public interface ISMGravityPointCalculator
    {
        string Compute(Element e);
    }
}
