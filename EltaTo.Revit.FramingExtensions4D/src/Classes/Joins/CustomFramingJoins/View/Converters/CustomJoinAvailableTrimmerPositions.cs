/*
 * Filters trimmer positions the same way as the item-position converter. The first bound value is
 * an EnumerationMember array and the second a CustomJoinTypeIdentity. The result is a new array of
 * the entries whose Value, cast to TrimmerType, passes IsJoinItemTrimmerPositionValid.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

using EltaTo.Wpf.Extensions.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.Converters
{
    public class CustomJoinAvailableTrimmerPositions : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // With fewer than two values, or a null in either slot, filtering is skipped and
                // the unfiltered value is returned.
                if (values != null && values.Length >= 2
                    && values[0] != null && values[1] != null)
                {
                    var identity = values[1] as CustomJoinTypeIdentity;
                    if (identity != null)
                    {
                        var allPositionTypes = values[0] as EnumerationMember[];
                        // If the first value is not an EnumerationMember array, the
                        // null-conditional makes the result null instead of the original value.
                        return allPositionTypes?
                            .Where(x => identity.IsJoinItemTrimmerPositionValid((TrimmerType)x.Value))
                            .ToArray();
                    }
                }
            }
            catch
            { }

            // This line is also reached when filtering throws, so the list is shown unfiltered.
            return values[0];
        }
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
