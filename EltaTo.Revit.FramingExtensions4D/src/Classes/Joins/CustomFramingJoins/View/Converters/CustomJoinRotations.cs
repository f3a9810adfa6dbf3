/*
 * Narrows a list of rotation enumeration members for a WPF multi-binding, based on a visibility
 * value. The first bound value must be a Visibility and the second an EnumerationMember array.
 * When the visibility is Collapsed or Hidden, only Rotate0 and Rotate90 pass. Otherwise all four
 * quarter-turn rotations pass. The result is sorted by the rotation's integer value.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.Converters
{
    public class CustomJoinRotations : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Returning the instance lets XAML use the converter directly as a markup extension, with
        /// no separate resource declaration.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any count other than two returns UnsetValue, which makes WPF fall back to the
            // binding's fallback value.
            if (values == null || values.Length !=2)
            {
                return DependencyProperty.UnsetValue;
            }

            // An empty array, not null, is returned when either value has the wrong type, so the
            // bound list simply shows no items.
            var result =Array.Empty<EnumerationMember>();
            if (values[0] is Visibility v)
            {
                if (values[1] is EnumerationMember[] allItems)
                {
                    // A member whose Value is not a Rotation is tested as default(Rotation) and is
                    // sorted with key 0.
                    if( v == Visibility.Collapsed || v == Visibility.Hidden)
                        result = allItems.Where(x => (x.Value is Rotation r ? r : default(Rotation)) is Rotation.Rotate0 or Rotation.Rotate90).OrderBy(x => (x.Value is Rotation y) ? (int)y : 0)
                    .ToArray();
                    else
                        result = allItems.Where(x => (x.Value is Rotation r ? r : default(Rotation)) is Rotation.Rotate0 or Rotation.Rotate90 or Rotation.Rotate180 or Rotation.Rotate270).OrderBy(x => (x.Value is Rotation y) ? (int)y : 0)
                     .ToArray();
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
