/*
 * Contract that initializes a grouping-by-parameters controller with an ElementBrowser passed by
 * reference.
 */
using EltaTo.Revit.Extentions.Common.Controls;

namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IFormModifyElementsGroupingByParametersController
    {
        void InitController(ref ElementBrowser elementBrowser);
    }
}
