/*
 * Decides whether diagonal settings are available for a join item. values[0] must be a
 * CustomJoinItemWithType and values[1] the CustomConnectionBaseBase holding it. The result is true
 * only when the item's Spacing is positive and it is neither the first nor the last entry in
 * Items. Every other case, including an exception, returns false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class IsDiagonalSettingEnabledConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] is CustomJoinItemWithType customJoinItem && values[1] is CustomConnectionBaseBase customConnection)
                {
                    if (customJoinItem.JoinItemDefinition.Spacing > 0)
                    {
                        // Stays -1 when the item is not found by reference in the connection's
                        // Items, which gives false.
                        int index = -1;
                        for (int i = 0; i < customConnection.Items.Count; i++)
                        {
                            if ((object)customConnection.Items[i] == (object)customJoinItem)
                            {
                                index = i;
                                break;
                            }
                        }

                        if (index != -1)
                        {
                            // Check if the index is not the first or the last in the list
                            if (index != 0 && index != customConnection.Items.Count - 1)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("IsDiagonalSettingEnabledConverter is a OneWay converter.");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
