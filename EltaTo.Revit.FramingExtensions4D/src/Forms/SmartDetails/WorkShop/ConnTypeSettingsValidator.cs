/*
 * Forces a ConnTypeSettings object's Categories list to fit its ConnectionType, changing the
 * object in place. The first stage handles five connection types: when the list lacks that type's
 * required category, it becomes a one-item list holding only that category. The second stage asks
 * SearchingCategoriesConverter.HackRefactor for the categories valid for the type and direction.
 * If any current category is outside that set, the list becomes the set's first entry. Exceptions
 * from the second stage are caught and ignored, so the first-stage result stays in place.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using Autodesk.Revit.DB;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public class ConnTypeSettingsValidator
    {
        /// <summary>
        /// Categories must not be null. The first-stage checks call All on it outside the try
        /// block, which throws ArgumentNullException for a null list.
        /// </summary>
        public void Validate(ConnTypeSettings connTypeSettings)
        {
            if (connTypeSettings.ConnectionType == ConnectionType.WallJoins)
            {
                // All returns true for an empty list, so an empty list is also replaced with
                // {OST_Walls}. A list such as {OST_Walls, OST_Floors} is kept as it is, because it
                // already holds walls.
                if (connTypeSettings.Categories.All(c => c != BuiltInCategory.OST_Walls))
                {
                    connTypeSettings.Categories = new List<BuiltInCategory>(){ BuiltInCategory.OST_Walls };
                }
            }

            if (connTypeSettings.ConnectionType == ConnectionType.PartJoins)
            {
                if (connTypeSettings.Categories.All(c => c != BuiltInCategory.OST_Parts))
                {
                    connTypeSettings.Categories = new List<BuiltInCategory>() { BuiltInCategory.OST_Parts };
                }
            }


            if (connTypeSettings.ConnectionType == ConnectionType.StrFramingJoins)
            {
                if (connTypeSettings.Categories.All(c => c != BuiltInCategory.OST_StructuralFraming))
                {
                    connTypeSettings.Categories = new List<BuiltInCategory>()
                        { BuiltInCategory.OST_StructuralFraming };
                }
            }

            // Column-to-framing joins require the framing category, the same as StrFramingJoins,
            // not the column category.
            if (connTypeSettings.ConnectionType == ConnectionType.StrColumnToStrFramingJoins)
            {
                if (connTypeSettings.Categories.All(c => c != BuiltInCategory.OST_StructuralFraming))
                {
                    connTypeSettings.Categories = new List<BuiltInCategory>()
                        { BuiltInCategory.OST_StructuralFraming };
                }
            }


            if (connTypeSettings.ConnectionType == ConnectionType.FloorPerimeter) //Frame to Floor Perimeter
            {
                if (connTypeSettings.Categories.All(c => c != BuiltInCategory.OST_Floors))
                {
                    connTypeSettings.Categories = new List<BuiltInCategory>() { BuiltInCategory.OST_Floors };
                }
            }


            //Note: Madness because it used to have an dictionary for saving.
            //And the settings need to be reworked- previous validation restricts rule to be not saved- not to be disabled and have hosts and categories
            try
            {
                // This stage runs after the fixed rules above, so it can override them. Any
                // exception thrown here is swallowed by the empty catch below.
                List<BuiltInCategory> validCategories =
                    SearchingCategoriesConverter.HackRefactor(connTypeSettings.ConnectionType,
                        connTypeSettings.ConnectionDirection);

                if (SearchForCategoriesViewModel.IsNoneAllowedInSearchingCategories(connTypeSettings.ConnectionType))
                {
                    // This adds the value -1 cast to BuiltInCategory to the valid set, so a
                    // Categories list holding that value passes the containment test below.
                    validCategories.Add((BuiltInCategory)(-1));
                }

                // An empty valid set leaves Categories untouched. Otherwise one stray category
                // replaces the whole list. For example, valid {OST_Walls, OST_Floors} with current
                // {OST_Walls, OST_Parts} gives {OST_Walls}: the valid entry is not kept alongside
                // the stray one.
                if (validCategories.Any() && connTypeSettings.Categories.Any(c => !validCategories.Contains(c)))
                {
                    connTypeSettings.Categories = new List<BuiltInCategory>() { validCategories.FirstOrDefault() };
                }
            }
            catch { }
        }
    }
}
