using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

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

        /// <summary>
        /// The caption keys of the categories a configuration can be made for, by category.
        /// </summary>
        private static readonly Dictionary<BuiltInCategory, string> CategoryCaptionKeys = new Dictionary<BuiltInCategory, string>
        {
            { BuiltInCategory.OST_Walls, "globalCaptionWalls" },
            { BuiltInCategory.OST_Floors, "globalCaptionFloors" },
            { BuiltInCategory.OST_Roofs, "globalCaptionRoofs" },
            { BuiltInCategory.OST_Parts, "globalCaptionParts" },
            { BuiltInCategory.OST_StructuralFraming, "globalCaptionStructuralFraming" },
            { BuiltInCategory.OST_StructuralColumns, "globalCaptionColumns" },
            { BuiltInCategory.OST_StructuralFoundation, "globalCaptionStructuralFoundations" },
            { BuiltInCategory.OST_GenericModel, "globalCaptionGenericModels" },
            { BuiltInCategory.OST_StructConnections, "globalCaptionStructuralConnections" },
            { BuiltInCategory.OST_SpecialityEquipment, "globalCaptionSpecialityEquipment" },
            { BuiltInCategory.OST_MechanicalEquipment, "globalCaptionMechanicalEquipment" },
            { BuiltInCategory.OST_PlumbingFixtures, "globalCaptionPlumbingFixtures" },
            { BuiltInCategory.OST_Windows, "globalCaptionWindows" },
            { BuiltInCategory.OST_Doors, "globalCaptionDoors" },
            { BuiltInCategory.OST_PipeCurves, "globalCaptionPipeCurves" },
            { BuiltInCategory.OST_DuctCurves, "globalCaptionDucts" },
            { BuiltInCategory.OST_CableTray, "globalCaptionCableTrays" },
            { BuiltInCategory.OST_Conduit, "globalCaptionConduits" },
            { BuiltInCategory.OST_PipeFitting, "globalCaptionPipeFittings" },
            { BuiltInCategory.OST_DuctFitting, "globalCaptionDuctFittings" },
            { BuiltInCategory.OST_CableTrayFitting, "globalCaptionCableTrayFittings" },
            { BuiltInCategory.OST_ConduitFitting, "globalCaptionConduitFittings" },
            { BuiltInCategory.OST_FabricationDuctwork, "globalCaptionFabricationDuctwork" },
            { BuiltInCategory.OST_FabricationPipework, "globalCaptionFabricationPipework" }
        };

        /// <summary>
        /// The categories of the detail types that can be inserted, with their captions.
        /// </summary>
        public static Dictionary<BuiltInCategory, string> DetailCategoryToNameMap { get; } =
            SelectCategory.allcategories.ToBuiltinCategories().ToDictionary(c => c, GetCategoryLocalizedNameFromBuiltInCategory);

        /// <summary>
        /// The localized caption of a category; a category without a caption of its own gets the
        /// host's label.
        /// </summary>
        public static string GetCategoryLocalizedNameFromBuiltInCategory(BuiltInCategory bic)
        {
            return CategoryCaptionKeys.TryGetValue(bic, out var key) ? Localization.GetString(key) : LabelUtils.GetLabelFor(bic);
        }

        /// <summary>
        /// The category of a name: a localized caption, a repository folder name or the name of the
        /// category itself; INVALID for a name none of these match.
        /// </summary>
        public static BuiltInCategory GetBuiltInCategoryFromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return BuiltInCategory.INVALID;
            }
            if (name.StartsWith("OST_") && Enum.TryParse(name, out BuiltInCategory parsed))
            {
                return parsed;
            }
            foreach (var bic in CategoryCaptionKeys.Keys)
            {
                if (GetCategoryLocalizedNameFromBuiltInCategory(bic) == name || GetCategoryFolderName(bic) == name)
                {
                    return bic;
                }
            }
            return BuiltInCategory.INVALID;
        }

        /// <summary>
        /// The name of a category's folder in the configurations repository, the same in every
        /// language.
        /// </summary>
        public static string GetCategoryFolderName(BuiltInCategory bic)
        {
            var name = bic.ToString();
            return name.StartsWith("OST_") ? name.Substring(4) : name;
        }

        /// <summary>
        /// The categories that the active tool places details on: building services for the hangers
        /// tool, the structural hosts otherwise; with includeDetailHosts also the family categories
        /// that details themselves can be hosted on.
        /// </summary>
        public static IEnumerable<BuiltInCategory> GetSmartDetailBasedToolSupportedHostCategories(bool includeDetailHosts)
        {
            var categories = SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() 
                ? ConfigurationsGroupingByCategory.MepHostCategories
                : ConfigurationsGroupingByCategory.StructuralHostCategories;
            return includeDetailHosts ? categories.Concat(FamilyBasedCategories).Distinct() : categories;
        }

        public static bool IsCategorySupported(Element element)
        {
            return element?.Category != null && GetSmartDetailBasedToolSupportedHostCategories(true).Contains(element.Category.GetBuiltInCategory());
        }

        /// <summary>
        /// A type or instance of a category that details are made of.
        /// </summary>
        public static bool IsSuppordedDetail(Element element)
        {
            return element?.Category != null && DetailCategoryToNameMap.ContainsKey(element.Category.GetBuiltInCategory());
        }

        public static bool IsElementCategoryMatchingCategoryName(Element element, string categoryName)
        {
            return element?.Category != null && element.Category.GetBuiltInCategory() == GetBuiltInCategoryFromName(categoryName);
        }

        /// <summary>
        /// Details go on layered walls only: curtain and stacked walls have no layers of their own.
        /// </summary>
        public static bool IsWallSupportedForDetails(Wall wall)
        {
            return wall?.WallType != null && wall.WallType.Kind == WallKind.Basic && wall.WallType.GetCompoundStructure() != null;
        }

        /// <summary>
        /// A part carries details when it was made from a wall, floor or roof.
        /// </summary>
        public static bool IsPartSupportedForDetails(Element element)
        {
            if (!(element is Part part))
            {
                return false;
            }
            return part.GetSourceElementIds()
                .Select(id => part.Document.GetElement(id.HostElementId))
                .Any(source => source is Part ? IsPartSupportedForDetails(source) : source is Wall || source is Floor || source is RoofBase);
        }

        /// <summary>
        /// A roof carries details; with layersRequired only a roof whose type has layers.
        /// </summary>
        public static bool IsRoofSupportedForDetailsHost(RoofBase roof, bool layersRequired)
        {
            if (roof == null)
            {
                return false;
            }
            return !layersRequired || (roof.Document.GetElement(roof.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure() != null;
        }
    }
}
