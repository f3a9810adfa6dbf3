/*
 * Supplies, through a XAML multi-binding, the family types a user can pick for the selected
 * category. Convert parses the category from the first bound value, then filters the cached,
 * unfiltered elements of DetailSettings.doc. Under the smart-details tool type it keeps
 * curve-based types; otherwise it keeps point-hosted types. Both lists begin with a localized
 * "None" entry. GetDetailPlacementType is a separate static helper that maps a type's family
 * placement to DetailPlacementType, and the conversion works in one direction only.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Constants;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Wpf.Extensions;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class StaticSmartDetailsCacheConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any exception, such as a null or empty values array or a null first value, is
            // swallowed and yields null, so the bound control gets no items instead of a binding
            // error.
            try
            {
                // Enum.TryParse also accepts numeric strings, so "2" maps to the member whose
                // value is 2. An unparsable name falls through to the null return.
                if (Enum.TryParse(values[0].ToString(), out SelectCategory selectedCategory))
                {
                    // Only the smart-details tool type gets the curve-based list; every other tool
                    // type gets the point-based list.
                    if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                        return GetValidTypes(selectedCategory);
                    return GetPointBasedTypes(selectedCategory);
                }
            }
            catch { }

            return null;
        }

        List<ElementAndIdAndName> GetValidTypes(SelectCategory selectedCategory)
        {
            var elements = SmartDetailsCacheController.GetNonFilteredElementsByCategory(DetailSettings.doc, selectedCategory.ToBuiltinCategories(), true);
            // The "None" entry carries a null element and InvalidElementId and always comes first,
            // which lets the user choose no type.
            var elems = new List<ElementAndIdAndName>() { new ElementAndIdAndName(null, ElementId.InvalidElementId, Ac.Mui.Localization.GetString("cNone")) };
            // Keeps family symbols whose family is curve-based or curve-driven structural.
            // Non-FamilySymbol types, and symbols with a null Family (through ?.), are dropped.
            elems.AddRange(elements.Where(fs => (fs.Elem is FamilySymbol symbol && symbol.Family?.FamilyPlacementType == FamilyPlacementType.CurveBased) || (fs.Elem is FamilySymbol symbol1 && symbol1.Family?.FamilyPlacementType == FamilyPlacementType.CurveDrivenStructural)));
            return elems;
        }

        List<ElementAndIdAndName> GetPointBasedTypes(SelectCategory selectedCategory)
        {
            var elements = SmartDetailsCacheController.GetNonFilteredElementsByCategory(DetailSettings.doc, selectedCategory.ToBuiltinCategories(), true);
            // Default filter: family symbols of one-level-based hosted families.
            Func<ElementAndIdAndName, bool> filter = fs => fs.Elem is FamilySymbol symbol && symbol.Family.FamilyPlacementType == FamilyPlacementType.OneLevelBasedHosted;
            // Fabrication ductwork keeps every cached element, including ones that are not
            // FamilySymbol.
            if (selectedCategory == SelectCategory.FabricationDuctwork)
            {
                filter = (fs) => true;
            }
            // The fitting check runs last, so it overrides both earlier choices. Fittings must be
            // one-level-based hosted and also pass IsValidFittingPartType.
            if (selectedCategory.IsFitting())
            {
                filter = fs => fs.Elem is FamilySymbol symbol &&
                symbol.Family.FamilyPlacementType == FamilyPlacementType.OneLevelBasedHosted && symbol.IsValidFittingPartType();
            }
            var elems = new List<ElementAndIdAndName>() { new ElementAndIdAndName(null, ElementId.InvalidElementId, Ac.Mui.Localization.GetString("cNone")) };
            elems.AddRange(elements.Where(filter));
            return elems;
        }

        /// <summary>
        /// CurveBased maps to LineBased and WorkPlaneBased to PointBased. A null input, a
        /// non-FamilySymbol type, a null Family or any other placement type all give Undefined.
        /// </summary>
        public static DetailPlacementType GetDetailPlacementType(ElementType fs)
        {
            return (fs as FamilySymbol)?.Family?.FamilyPlacementType switch
            {
                FamilyPlacementType.CurveBased => DetailPlacementType.LineBased,
                FamilyPlacementType.WorkPlaneBased => DetailPlacementType.PointBased,
                _ => DetailPlacementType.Undefined
            };
        }

        /// <summary>
        /// Returns null, so bindings that use this converter work only from source to target.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Returning the instance itself lets XAML use the converter inline as a markup extension
        /// without declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
