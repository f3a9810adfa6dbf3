/*
 * Collapses a WPF element when the bound value is an FJoinInfoWPF and shows it for any other
 * value, including null. ProvideValue returns the converter itself, so XAML can create it inline
 * as a markup extension, and ConvertBack always yields Visible.
 */
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
internal class AddRemoveTabsVisibilityConverter : MarkupExtension, System.Windows.Data.IValueConverter
{
    public AddRemoveTabsVisibilityConverter()
    {
    }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is FJoinInfoWPF)
        {
            return System.Windows.Visibility.Collapsed;
        }
        return System.Windows.Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return System.Windows.Visibility.Visible;
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
