/*
 * Multi-value converter that narrows the list of CustomBuiltinParameterItem entries offered for a
 * dimensionable item. values[0] is the full list and values[1] is the selected
 * PriorityItemOnOff<DimensionableItemType>. For an opening or closed-loop hole dimensioned with a
 * single host-side reference, only CustomWidthAndHeight and none entries remain; in every other
 * case CustomWidthAndHeight is removed. It also serves as a MarkupExtension returning itself, so
 * XAML can use it inline.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters
{
    public class DimensionableItemAvailableParametersConverter: MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                bool removeAllExceptCustomWidthAndHeight = false;
                // If values[1] holds some other type, the cast throws and the catch returns the
                // unfiltered list.
                PriorityItemOnOff<DimensionableItemType>? dimensionableItemType = (PriorityItemOnOff<DimensionableItemType>?)values[1];
                if (dimensionableItemType != null && DimensionableItemTypeUtils.IsOpeningOrClosedLoopHole(dimensionableItemType.Item) && dimensionableItemType.CreateDimensionWithSingleHostSideReference)
                {
                    removeAllExceptCustomWidthAndHeight = true;
                }

                // ToList makes a copy, so the bound source list is never changed. If values[0] is
                // not a List, this is null, the removal throws, and the original value is
                // returned.
                List<CustomBuiltinParameterItem>? allBuiltinAlligneType = (values[0] as List<CustomBuiltinParameterItem>)?.ToList();
                RemoveCustomWidthAndHeight(allBuiltinAlligneType, removeAllExceptCustomWidthAndHeight);
                return allBuiltinAlligneType;
            }
            catch
            {
                // ignored
            }

            return values[0];
        }



        private static void RemoveCustomWidthAndHeight(List<CustomBuiltinParameterItem>? allAllignTypes, bool removeAllExceptCustomWidthAndHeight)
        {
            // Walking backward keeps RemoveAt from shifting items not yet visited. For example,
            // [None, A, CustomWidthAndHeight] becomes [None, CustomWidthAndHeight] with the flag
            // set and [None, A] without it.
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                var item = allAllignTypes[i];
                if (removeAllExceptCustomWidthAndHeight)
                {
                    if (item.CustomBuiltinParameter != CustomBuiltInParameters.CustomWidthAndHeight && !item.IsNone())
                    {
                        allAllignTypes.RemoveAt(i);
                    }
                }
                else
                {
                    if (item.CustomBuiltinParameter == CustomBuiltInParameters.CustomWidthAndHeight)
                    {
                        allAllignTypes.RemoveAt(i);
                    }
                }
            }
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
