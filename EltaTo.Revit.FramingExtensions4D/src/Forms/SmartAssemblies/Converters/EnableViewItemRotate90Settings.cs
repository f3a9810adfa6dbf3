/*
 * Multi-value converter: values[0] is a bool flag, and values[1] is anything whose text parses as
 * a ViewSectionRotation. The result is true only when the flag is true and the rotation is None.
 * It is one-way and serves as a MarkupExtension returning itself.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;

using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters
{
    public class EnableViewItemRotate90Settings :  MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if ((bool)values[0] && Enum.TryParse(values[1].ToString(), out ViewSectionRotation viewSide))
                {
                    return viewSide == ViewSectionRotation.None;
                }
                // A false flag or unparseable text gives false.
                return false;
            }
            catch
            {

            }
            // An exception, such as values[0] not being a bool or values[1] being null, gives true
            // instead.
            return true;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("BooleanAndConverter is a OneWay converter.");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

    }
}
