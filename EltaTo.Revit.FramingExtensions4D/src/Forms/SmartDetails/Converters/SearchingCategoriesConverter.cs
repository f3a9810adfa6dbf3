/*
 * Filters a list of categories (values[0]) for a binding, based on a ConnectionType (values[1])
 * and an optional category name (values[2]). Point-based intersection types keep only the
 * intersection categories. All other types drop the categories chosen by GetCategoriesToRemove.
 * Both filtered results are sorted by name. Any exception returns values[0] unchanged.
 * HackRefactor applies the same removal rules in reverse, producing the allowed connection
 * categories directly, with fixed one-item lists for the join types.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Utilities.Extensions;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{

    public class SearchingCategoriesConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // If values[1] is not a ConnectionType, this cast throws and the catch returns the
                // list unfiltered.
                var connectionType = (ConnectionType) values[1];
                if (values.Length >= 2)
                {
                    var categories = values[0] as List<ElementIdAndName>;
                    if (connectionType.IsConnectedByIntersectionPointBased())
                    {
                        var pointBasedConnectionCategories = SmartDetailsGlobalSettings.GetSmartDetailsIntersectionCategories();
                        // A category matches when its numeric element id equals the
                        // BuiltInCategory's integer value.
                        return categories.Where(c => pointBasedConnectionCategories.Any(val => (int) val == c.ElementID.IntOrLong())).OrderBy(v => v.Name);
                    }
                }

                // INVALID matches none of the category-specific checks in GetCategoriesToRemove,
                // so no extra removals are made when no name is bound.
                var ignoreBuiltInCategory = BuiltInCategory.INVALID;
                if (values.Length > 2 && values[2] != null)
                {
                    ignoreBuiltInCategory = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[2].ToString());
                }

                // If any binding is still unset, filtering is skipped and a copy of the list is
                // returned in its original order.
                if (values.Any(v => v == DependencyProperty.UnsetValue))
                    return (values[0] as List<ElementIdAndName>).ToList();

                // The direction is always Bottom here, whereas HackRefactor takes the direction
                // from its caller.
                var categoriesToRemove = GetCategoriesToRemove(connectionType, ConnectionDirection.Bottom, ignoreBuiltInCategory);
                var list = (List<ElementIdAndName>) values[0];
                    // Keeps the items whose id matches no removal category. The result is an
                    // ordered sequence rather than a List.
                    return list.Where(c => categoriesToRemove.All(val => (int) val != c.ElementID.IntOrLong())).OrderBy(v => v.Name);
            }
            catch { }
            return values[0];
        }

        private static List<BuiltInCategory> GetCategoriesToRemove(ConnectionType connectionType, ConnectionDirection connectionDirection, BuiltInCategory bic = BuiltInCategory.INVALID)
        {
            // Windows are removed for every connection type.
            var categoriesToRemove = new List<BuiltInCategory>{BuiltInCategory.OST_Windows};
            var isHorizontal = connectionType.IsHorizontal();
            var isVertical = connectionType.IsVertical();

            // The horizontal and vertical branches are exclusive, so a type that reports both gets
            // only the horizontal removals.
            if (isHorizontal)
            {
                categoriesToRemove.Add(BuiltInCategory.OST_Roofs);
                categoriesToRemove.Add(BuiltInCategory.OST_Floors);
                if (connectionDirection.IsAnyLTConnection())
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_PipeCurves);
                    categoriesToRemove.Add(BuiltInCategory.OST_CableTray);
                    categoriesToRemove.Add(BuiltInCategory.OST_DuctCurves);
                    categoriesToRemove.Add(BuiltInCategory.OST_Conduit);
                }
            }
            else if (isVertical)
            {
                categoriesToRemove.Add(BuiltInCategory.OST_StructuralColumns);
                categoriesToRemove.Add(BuiltInCategory.OST_GenericModel);
                categoriesToRemove.Add(BuiltInCategory.OST_Walls);

            }

            // Adds removals for virtual intersection types based on the ignored category. For
            // example, bic = OST_StructuralColumns adds StructConnections and StructuralColumns.
            // Duplicates such as Walls added twice do no harm, because the list is only used with
            // All and Contains.
            if (connectionType.IsHorizontalOrVerticalIntersectionVirtualConnectionType())
            {
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_Roofs);
                    categoriesToRemove.Add(BuiltInCategory.OST_Floors);
                    categoriesToRemove.Add(BuiltInCategory.OST_Walls);
                }

                if (bic == BuiltInCategory.OST_Walls || bic == BuiltInCategory.OST_Parts)
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_Walls);
                    categoriesToRemove.Add(BuiltInCategory.OST_Parts);
                    categoriesToRemove.Add(BuiltInCategory.OST_StructConnections);
                }

                if (bic == BuiltInCategory.OST_StructuralColumns || bic == BuiltInCategory.OST_StructuralFraming)
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_StructConnections);
                }

                if (bic == BuiltInCategory.OST_StructuralColumns)
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_StructuralColumns);
                }

                if (bic == BuiltInCategory.OST_StructuralFoundation)
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_Roofs);
                }
            }

            // FloorPerimeter removes every connection category except structural framing.
            if (connectionType == ConnectionType.FloorPerimeter)
            {
                categoriesToRemove.AddRange(SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories().Where(x => x != BuiltInCategory.OST_StructuralFraming));
            }

            // Non-connection types drop the additional point-based categories, except structural
            // connections.
            if (!connectionType.IsConnection())
            {
                categoriesToRemove.AddRange(SmartDetailsGlobalSettings.AdditionalPointBasedConnetionCategories.Where(x => x != BuiltInCategory.OST_StructConnections));
            }

            return categoriesToRemove;
        }

        /// <summary>
        /// Returns the allowed categories rather than the ones to remove. The join types below
        /// return fixed lists regardless of direction or bic.
        /// </summary>
        public static List<BuiltInCategory> HackRefactor(ConnectionType connectionType, ConnectionDirection connectionDirection, BuiltInCategory bic = BuiltInCategory.INVALID)
        {
            if (connectionType == ConnectionType.WallJoins)
            {
                return new List<BuiltInCategory> {BuiltInCategory.OST_Walls};
            }

            if (connectionType == ConnectionType.PartJoins)
            {
                return new List<BuiltInCategory> {BuiltInCategory.OST_Parts};
            }

            if (connectionType == ConnectionType.StrFramingJoins)
            {
                return new List<BuiltInCategory> {BuiltInCategory.OST_StructuralFraming};
            }

            if (connectionType == ConnectionType.StrColumnToStrFramingJoins)
            {
                return new List<BuiltInCategory> {BuiltInCategory.OST_StructuralFraming};
            }

            if (connectionType == ConnectionType.FloorPerimeter)
            {
                return new List<BuiltInCategory> {BuiltInCategory.OST_Floors};
            }

            var connectionCategories = SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories();

            if (connectionType.IsConnectedByIntersectionPointBased())
            {
                // Intersection point-based types return the intersection categories, and the
                // connection list fetched above goes unused.
                return SmartDetailsGlobalSettings.GetSmartDetailsIntersectionCategories();
            }

            var categoriesToRemove = GetCategoriesToRemove(connectionType, connectionDirection, bic);

            // RemoveAll edits the list returned by GetSmartDetailsConnectionCategories in place
            // before returning it.
            connectionCategories.RemoveAll(x => categoriesToRemove.Contains(x));

            return connectionCategories;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
