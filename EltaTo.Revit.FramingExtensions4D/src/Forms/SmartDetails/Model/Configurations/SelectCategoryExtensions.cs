/*
 * Maps a detail category choice to the Revit built-in categories searched for it, and tells
 * whether the choice is one of the fitting kinds.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    public static class SelectCategoryExtensions
    {
        /// <summary>
        /// The host categories of the detail types of the choice; all categories gives every
        /// category a detail can be of, undefined gives none.
        /// </summary>
        public static List<BuiltInCategory> ToBuiltinCategories(this SelectCategory category)
        {
            // A new list is built on every call, so a caller may change the returned list without
            // affecting later calls.
            switch (category)
            {
                case SelectCategory.StructuralFraming:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_StructuralFraming };
                case SelectCategory.StructuralConnections:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_StructConnections };
                case SelectCategory.GenericModels:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_GenericModel };
                case SelectCategory.FeetOrFacilities:
                    // FeetOrFacilities spans three categories and shares connections and generic
                    // models with the single-category choices above, so an element of those
                    // categories matches more than one choice.
                    return new List<BuiltInCategory> { BuiltInCategory.OST_StructConnections, BuiltInCategory.OST_GenericModel, BuiltInCategory.OST_SpecialityEquipment };
                case SelectCategory.FabricationDuctwork:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_FabricationDuctwork };
                case SelectCategory.DuctFittings:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_DuctFitting };
                case SelectCategory.PipeFittings:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_PipeFitting };
                // Each category of the single choices appears once, seven in all; the overlap with
                // FeetOrFacilities adds no duplicate.
                case SelectCategory.allcategories:
                    return new List<BuiltInCategory>
                    {
                        BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructConnections, BuiltInCategory.OST_GenericModel,
                        BuiltInCategory.OST_SpecialityEquipment, BuiltInCategory.OST_FabricationDuctwork, BuiltInCategory.OST_DuctFitting,
                        BuiltInCategory.OST_PipeFitting
                    };
                // A value cast from an unlisted integer also lands here and gets an empty list,
                // not an exception.
                default:
                    return new List<BuiltInCategory>();
            }
        }

        public static bool IsFitting(this SelectCategory category)
        {
            // Only the duct and pipe fitting choices count; allcategories gives false even though
            // its list holds both fitting categories.
            return category == SelectCategory.DuctFittings || category == SelectCategory.PipeFittings;
        }
    }
}
