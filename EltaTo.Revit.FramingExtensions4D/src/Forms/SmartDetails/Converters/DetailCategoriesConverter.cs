using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    /// <summary>
    /// The detail categories that rules of a configuration can insert, by the configuration's host
    /// category. An empty list leaves every category open.
    /// </summary>
    public static class DetailCategoriesConverter
    {
        public static List<SelectCategory> AllowCategory(string hostCategoryName, bool isSplitConfiguration)
        {
            var bic = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(hostCategoryName);
            if (bic.IfFabricationParts())
            {
                return new List<SelectCategory> { SelectCategory.FabricationDuctwork };
            }
            if (isSplitConfiguration)
            {
                // A split of a run is closed by a fitting of the same system.
                switch (bic)
                {
                    case BuiltInCategory.OST_DuctCurves:
                    case BuiltInCategory.OST_DuctFitting:
                        return new List<SelectCategory> { SelectCategory.DuctFittings };
                    case BuiltInCategory.OST_PipeCurves:
                    case BuiltInCategory.OST_PipeFitting:
                        return new List<SelectCategory> { SelectCategory.PipeFittings };
                }
            }
            return new List<SelectCategory>();
        }
    }
}
