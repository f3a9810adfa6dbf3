/*
 * Contract that shows a form for a family symbol and returns a NewTypeNaming.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Forms
{
    public interface ITypeNamingController
    {
        NewTypeNaming ShowForm(FamilySymbol fs);
    }
}
