/*
 * Turns a PriorityItemOnOff<DimensionableItemType> into an enabled flag. The flag is true only
 * when the item is switched on and DimensionableItemTypeUtils reports short dimensions as enabled
 * for its type. It is one-way; ConvertBack throws, and it serves as a MarkupExtension returning
 * itself.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;

using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

using DimensionableItemType = EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority.DimensionableItemType;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters
{
    public class EnableShortDimensionConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {

                PriorityItemOnOff<DimensionableItemType>? PriorityItemOnOff = value as PriorityItemOnOff<DimensionableItemType>;
                if (PriorityItemOnOff != null)
                {
                    return PriorityItemOnOff.OnOff && DimensionableItemTypeUtils.IsShortDiemnsionEnabled(PriorityItemOnOff.Item);
                }
            }
            catch
            {
                // ignored
            }
            // Null input, another type, or an exception falls through to true, which leaves the
            // bound control enabled.
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

}
