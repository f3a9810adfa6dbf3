/*
 * Passes every value of a multi-binding through as the object array WPF supplied, so one target
 * property receives all bound sources together, in binding order.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class SimpleMultiBindingConverter : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public SimpleMultiBindingConverter()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            // No copy is made; the target gets the same array instance that was passed in.
            return values;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException("Not implemented");
        }

        /// <summary>
        /// Returning this lets the class be used directly as a XAML markup extension without a
        /// resource entry.
        /// </summary>
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
        #endregion
    }
}
