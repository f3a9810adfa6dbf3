/*
 * Contract that initializes a grouping-by-parameters controller with an ElementBrowserCompact
 * passed by reference.
 */
using EltaTo.Revit.Extentions.Common.Controls;

namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IFormModifyElementsGroupingByParametersControllerCompact
    {
        void InitController(ref ElementBrowserCompact elementBrowser);
    }
}
