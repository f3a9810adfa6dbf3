/*
 * Subclasses ElementBrowserModify2 without adding or overriding any member, so it behaves exactly
 * like its base.
 */
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;



namespace EltaTo.Revit.Extentions.Common.CategoryConfiguration
{
    public class CategoryConfiguration_EB2Inherited : ElementBrowserModify2
    {
    }
}
