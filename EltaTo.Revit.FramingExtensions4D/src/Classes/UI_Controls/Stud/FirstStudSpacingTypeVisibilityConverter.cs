/*
 * Filters the first-stud spacing options shown in a WPF control, dropping FromFrameHostEdge
 * whenever the frame is not a wall. The converter returns itself from ProvideValue so XAML can use
 * it inline, and it converts only toward the view.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Wpf.Extensions.Enums;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.UI_Controls.Stud
{
    public class FirstStudSpacingTypeVisibilityConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// When the frame is not a wall, FromFrameHostEdge is removed from the first-stud spacing
        /// options. In all other cases, including errors, the input goes through unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The wall check is read on every conversion, so the options follow the state
                // current when the binding updates.
                bool isWall = GLOBAL_STATE.IsWall();
                if (!isWall)
                {
                    // A value that is not an EnumerationMember array comes back unchanged, even
                    // when the frame is not a wall.
                    if (value is EnumerationMember[] items)
                    {
                        // The cast assumes every Value is a FirstStudSpacingType. Any other value
                        // throws, and the catch then returns the unfiltered input.
                        return items.Where(x => ((Config.FirstStudSpacingType)x.Value) != Config.FirstStudSpacingType.FromFrameHostEdge)
                            .ToArray();
                    }
                }
            }
            catch
            {
                // ignored
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
