using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// Which categories smart details can host on, search and insert.
    /// </summary>
    public static class SmartDetailSupportedCategories
    {
        private static readonly List<BuiltInCategory> FamilyBasedCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_GenericModel,
            BuiltInCategory.OST_StructConnections,
            BuiltInCategory.OST_SpecialityEquipment,
            BuiltInCategory.OST_MechanicalEquipment,
            BuiltInCategory.OST_PlumbingFixtures,
            BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_Doors
        };

        private static readonly List<BuiltInCategory> StructuralFamilyCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_StructuralFraming,
            BuiltInCategory.OST_StructuralColumns
        };

        /// <summary>
        /// Categories whose elements are loadable family instances; framing and columns count only
        /// when includeStructural is set.
        /// </summary>
        public static bool IsFamilyBasedCategory(BuiltInCategory bic, bool includeStructural)
        {
            return FamilyBasedCategories.Contains(bic) || (includeStructural && StructuralFamilyCategories.Contains(bic));
        }

        public static bool IsAvailableSearchingCategory(BuiltInCategory bic)
        {
            return SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories().Contains(bic);
        }

        public static bool IfFabricationParts(this BuiltInCategory bic)
        {
            return bic == BuiltInCategory.OST_FabricationDuctwork || bic == BuiltInCategory.OST_FabricationPipework;
        }
    }
}
