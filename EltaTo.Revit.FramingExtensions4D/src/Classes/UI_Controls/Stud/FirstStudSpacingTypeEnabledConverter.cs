/*
 * WPF converter, usable as a markup extension, that turns a spacing type value into the bool from
 * CommonFrameInfo.IsFirstStudSpacingEnabled.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.UI_Controls.Stud
{
    class FirstStudSpacingTypeEnabledConverter : MarkupExtension, IValueConverter
    {
        public FirstStudSpacingTypeEnabledConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The value's text is parsed as Config.SpacingType. Unparseable text gives false,
                // and a null value throws on ToString, which the catch also turns into false.
                if (Enum.TryParse(value.ToString(), out Config.SpacingType spacingType))
                {
                    return CommonFrameInfo.IsFirstStudSpacingEnabled(spacingType);
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline without declaring a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
