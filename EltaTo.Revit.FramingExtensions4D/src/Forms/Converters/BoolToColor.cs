/*
 * Chooses a list box background from the theme by a link-validity value bound as the first item of
 * a multi-binding, and only while GLOBAL_STATE.SMART_WALLS is set. It serves as its own markup
 * extension for inline XAML use and converts one way only.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class BoolToColor : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var v = values[0];
                // TryParse goes through ToString, so an enum value or its name both match; a null
                // first value throws and ends at the default.
                if (GLOBAL_STATE.SMART_WALLS && Enum.TryParse(v.ToString(), out LinkValidity validity))
                {
                    switch (validity)
                    {
                        case LinkValidity.Valid:
                            return Wpf.Styles.Theme.GetResource(Wpf.Styles.ThemeResourceKey.ListBoxBackgroundValid);
                        case LinkValidity.AlowedNotWalid:
                            return Wpf.Styles.Theme.GetResource(Wpf.Styles.ThemeResourceKey.ListBoxBackgroundInValid);

                    }
                }
            }
            catch
            {
            }
            return Wpf.Styles.Theme.GetResource(Wpf.Styles.ThemeResourceKey.ListBoxBackground);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
