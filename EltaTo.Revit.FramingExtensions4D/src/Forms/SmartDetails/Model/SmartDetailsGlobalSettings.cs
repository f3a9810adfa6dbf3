using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// Settings shared by every smart details screen: the tool they serve and the categories searched
    /// for connected elements.
    /// </summary>
    public static class SmartDetailsGlobalSettings
    {
        public static SmartDetailsToolType SmartDetailsToolType { get; set; } = SmartDetailsToolType.SmartDetails;

        /// <summary>
        /// Family based categories that are connected only through an intersection point.
        /// </summary>
        public static readonly List<BuiltInCategory> AdditionalPointBasedConnetionCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_StructConnections,
            BuiltInCategory.OST_GenericModel,
            BuiltInCategory.OST_SpecialityEquipment,
            BuiltInCategory.OST_MechanicalEquipment,
            BuiltInCategory.OST_PlumbingFixtures
        };

        private static readonly List<BuiltInCategory> ConnectionCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Parts,
            BuiltInCategory.OST_StructuralFraming,
            BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_StructuralFoundation,
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_DuctCurves,
            BuiltInCategory.OST_CableTray,
            BuiltInCategory.OST_Conduit,
            BuiltInCategory.OST_Windows
        };

        private static readonly List<BuiltInCategory> SplitCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_DuctCurves,
            BuiltInCategory.OST_CableTray,
            BuiltInCategory.OST_Conduit,
            BuiltInCategory.OST_FabricationDuctwork,
            BuiltInCategory.OST_FabricationPipework
        };

        /// <summary>
        /// A new list on each call: callers remove from it.
        /// </summary>
        public static List<BuiltInCategory> GetSmartDetailsConnectionCategories()
        {
            return ConnectionCategories.Concat(AdditionalPointBasedConnetionCategories).ToList();
        }

        /// <summary>
        /// Categories searched by point based connections: framing and the family based categories
        /// met at an intersection point.
        /// </summary>
        public static List<BuiltInCategory> GetSmartDetailsIntersectionCategories()
        {
            var categories = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_StructuralColumns
            };
            categories.AddRange(AdditionalPointBasedConnetionCategories);
            return categories;
        }

        public static List<BuiltInCategory> GetSmartDetailsCategoriesForSplit()
        {
            return SplitCategories.ToList();
        }

        /// <summary>
        /// Structural connections are searched at intersection points by the details tool only.
        /// </summary>
        public static bool FindConnectionsAllowPointBasedStrConnections()
        {
            return SmartDetailsToolType.IsSmartDetails();
        }

        /// <summary>
        /// The repository folder of a category's configurations; a name of no known category is
        /// its own folder name.
        /// </summary>
        public static string ConvertFromCategoryDisplayNameToRepositoryFolderName(string categoryName)
        {
            var bic = Configurations.SmartDetailSupportedCategories.GetBuiltInCategoryFromName(categoryName);
            return bic == BuiltInCategory.INVALID ? categoryName : Configurations.SmartDetailSupportedCategories.GetCategoryFolderName(bic);
        }

        public static string ConvertFromRepositoryFolderNameToCategoryDisplayName(string folderName)
        {
            var bic = Configurations.SmartDetailSupportedCategories.GetBuiltInCategoryFromName(folderName);
            return bic == BuiltInCategory.INVALID ? folderName : Configurations.SmartDetailSupportedCategories.GetCategoryLocalizedNameFromBuiltInCategory(bic);
        }
    }
}
