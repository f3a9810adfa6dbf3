/*
 * Declares a generic class ItemWithTransform<T> that has no members or state of its own.
 */
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.InsertExtensions.Common;
using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Model.Base;

namespace EltaTo.Revit.InsertExtensions.Common.Models
{
    public class ItemWithTransform<T>
    {
    }
}
