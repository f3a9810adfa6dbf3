/*
 * Subtracts the converter parameter from the bound value as doubles for one-way bindings; for
 * example, a value of 500 with parameter 40 gives 460.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters;

public class PercentageConverter : MarkupExtension, IValueConverter
{
    #region Fields

    /// <summary>
    /// Shared instance handed out by ProvideValue and created on first use, so every XAML usage
    /// gets one converter.
    /// </summary>
    private static PercentageConverter _instance;

    #endregion

    #region Methods

    public object Convert(object value, Type targetType, object parameter,
        CultureInfo culture)
    {
        return System.Convert.ToDouble(value) - System.Convert.ToDouble(parameter);
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return _instance ?? (_instance = new PercentageConverter());
    }

    #endregion
}
