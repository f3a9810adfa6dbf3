/*
 * WPF value converter that turns an AssemblyViewConfigItem into a boolean, true only when its
 * schedule template type is ScheduleInstance and its view template is enabled. ConvertBack is not
 * supported, and ProvideValue returns the instance itself so XAML can use it as a markup
 * extension.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig.Converters;

public class ScheduleTemplateTypeIsInstanceEnabledConverter : MarkupExtension, IValueConverter
{
    public ScheduleTemplateTypeIsInstanceEnabledConverter()
    {
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is AssemblyViewConfigItem it)
            return it.ScheduleViewTemplateType == ScheduleViewTemplateType.ScheduleInstance && it.IsViewTemplateEnabled;
        // Any value that is not an AssemblyViewConfigItem, null included, yields true.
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
