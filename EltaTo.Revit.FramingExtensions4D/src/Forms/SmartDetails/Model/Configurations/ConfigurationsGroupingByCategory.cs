/*
 * Holds fixed lists of built-in categories and maps them to names. Each category is mapped with
 * one of two SmartDetailSupportedCategories lookups, chosen by the localized flag, and the list
 * keeps its order and length. The three public getters always ask for the localized captions.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// The categories that smart details configurations are grouped by, as captions for the screens
    /// or as folder names of the configurations repository.
    /// </summary>
    public static class ConfigurationsGroupingByCategory
    {
        /// <summary>
        /// Visible inside the assembly, so other code can use the same list; its order is the order
        /// of the captions returned.
        /// </summary>
        internal static readonly List<BuiltInCategory> StructuralHostCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Parts,
            BuiltInCategory.OST_StructuralFraming,
            BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_StructuralFoundation
        };

        /// <summary>
        /// This list must stay declared before MepHostCategories. Static fields are initialized in
        /// text order, and the host list concatenates this one, so declaring it later would pass
        /// null to Concat and fail the type's initialization.
        /// </summary>
        private static readonly List<BuiltInCategory> MepFittingCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_PipeFitting,
            BuiltInCategory.OST_DuctFitting,
            BuiltInCategory.OST_CableTrayFitting,
            BuiltInCategory.OST_ConduitFitting
        };

        /// <summary>
        /// The six run categories followed by the four fitting categories, ten in all, so
        /// GetMepSystemsCategories includes the fittings as well.
        /// </summary>
        internal static readonly List<BuiltInCategory> MepHostCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_DuctCurves,
            BuiltInCategory.OST_CableTray,
            BuiltInCategory.OST_Conduit,
            BuiltInCategory.OST_FabricationDuctwork,
            BuiltInCategory.OST_FabricationPipework
        }.Concat(MepFittingCategories).ToList();

        /// <summary>
        /// The captions of the categories, or with localized unset their repository folder names.
        /// </summary>
        public static List<string> GetCategoriesFolderNames(List<BuiltInCategory> categories, bool localized)
        {
            // The output lines up with the input by position: the third category gives the third
            // name.
            return categories.Select(c => localized
                    ? SmartDetailSupportedCategories.GetCategoryLocalizedNameFromBuiltInCategory(c)
                    : SmartDetailSupportedCategories.GetCategoryFolderName(c))
                .ToList();
        }

        public static List<string> GetStructuralCategories()
        {
            return GetCategoriesFolderNames(StructuralHostCategories, true);
        }

        public static List<string> GetMepSystemsCategories()
        {
            return GetCategoriesFolderNames(MepHostCategories, true);
        }

        /// <summary>
        /// Only the four fittings, which are the last four entries of GetMepSystemsCategories.
        /// </summary>
        public static List<string> GetMepSystemsFittingsCategories()
        {
            return GetCategoriesFolderNames(MepFittingCategories, true);
        }
    }
}
