/*
 * Contract that initializes a controller from an ElementBrowserModify2 passed by reference.
 */
using EltaTo.Revit.Extentions.Common.Controls;

namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IModifyElementsController2
    {
        void InitController(ref ElementBrowserModify2 elementBrowser);
    }
}
