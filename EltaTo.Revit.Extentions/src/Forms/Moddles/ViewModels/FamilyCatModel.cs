/*
 * Mutable record that pairs a Revit category and family symbol with a selection flag, held as
 * public fields.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Forms.Moddles.ViewModels
{
    public class FamilyCatModel
    {
        public FamilyCatModel()
        {

        }
        public Category Category;
        public FamilySymbol FmSymbol;
        public bool IsSelected;

    }


}
