/*
 * Filters join item positions for a WPF multi-binding. The first bound value is an array of
 * EnumerationMember entries and the second a CustomJoinTypeIdentity. Convert keeps only the
 * entries whose Value, read as a JoinItemPossition, the identity accepts as valid. If the first
 * two values are not both set, or the second is not an identity, or filtering throws, the first
 * value is passed back unfiltered. Because the converter is its own markup extension, it can be
 * written inline in XAML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

using EltaTo.Wpf.Extensions.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

using EltaTo.Wpf.Extensions.Enums;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.Converters
{
    public class CustomJoinAvailableItemPositions : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values[0] != null && values[1] != null)
                {
                    var identity = values[1] as CustomJoinTypeIdentity;
                    if (identity != null)
                    {
                        return GetValid(values, identity);
                    }
                }
            }
            catch
            {

            }
            // This fallback leaves the bound list as it came in, with no positions removed.
            return values[0];
        }

        private static object GetValid(object[] values, CustomJoinTypeIdentity identity)
        {
            var allPositionTypes = values[0] as EnumerationMember[];
            // A first value that is not an EnumerationMember array gives null here, not the
            // unfiltered value.
            if (allPositionTypes == null)
                return null;
            return allPositionTypes.Where(x => identity
                .IsJoinItemPositionValid((JoinItemPossition) x.Value))
                .ToArray();
        }
        /// <summary>
        /// This List overload is for code outside a binding. It applies the same filter but has no
        /// exception guard, so a failing cast reaches the caller.
        /// </summary>
        public static List<EnumerationMember> GetValid(List<EnumerationMember> allPositionTypes, CustomJoinTypeIdentity identity)
        {
            return allPositionTypes.Where(x => identity
                            .IsJoinItemPositionValid((JoinItemPossition)x.Value))
                            .ToList();

        }

        /// <summary>
        /// Only one-way binding is supported, and writing back throws NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
