/*
 * Enables the start and end offset controls only when dynamic offset is on and the connection type
 * is not a virtual-intersection type.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class StartEndOffsetEnabledConverter : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public StartEndOffsetEnabledConverter()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length > 1)
                {
                    // Both values are unboxed directly, so a non-bool first value or a
                    // non-ConnectionType second value, such as an unset binding, throws, and the
                    // catch leaves the control enabled.
                    bool useDynamicOffset = (bool)values[0];
                    var ct = (ConnectionType)values[1];

                    // For example, dynamic offset true with a regular type gives true, while
                    // dynamic offset false gives false whatever the type.
                    return useDynamicOffset && !ct.IsVirtualIntersectionType();


                }
            }
            catch
            {
            }

            // With fewer than two values, or after any exception, the control stays enabled.
            return true;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException("Not implemented");
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}
