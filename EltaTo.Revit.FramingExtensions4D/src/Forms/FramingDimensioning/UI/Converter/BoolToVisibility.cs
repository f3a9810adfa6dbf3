/*
 * A WPF converter that turns true into Visibility.Visible and false into FalseVisibility, which
 * starts as Collapsed. Converting back throws NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
    public class BoolToVisibility : IValueConverter
    {
        public BoolToVisibility()
        {
            FalseVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// XAML can set this to Hidden so that a false value keeps the element's layout space
        /// instead of removing it.
        /// </summary>
        public Visibility FalseVisibility { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Visibility.Visible : FalseVisibility;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
