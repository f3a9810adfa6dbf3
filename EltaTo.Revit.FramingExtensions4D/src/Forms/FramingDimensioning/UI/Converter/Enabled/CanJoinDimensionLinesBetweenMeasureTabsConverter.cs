/*
 * Tells a WPF binding whether dimension lines may be joined across measure tabs: false when the
 * bound MeasureDetails has the FramingSection view type, true for any other view type and for
 * null. Because it derives from MarkupExtension and ProvideValue returns the instance itself, XAML
 * can use it inline without a resource entry. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Enabled
{
    public class CanJoinDimensionLinesBetweenMeasureTabsConverter : MarkupExtension, IValueConverter
    {
        public CanJoinDimensionLinesBetweenMeasureTabsConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var measureRule = (MeasureDetails)value;
            if (measureRule != null)
            {
                return measureRule.ViewType != ElementViewType.FramingSection;
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
