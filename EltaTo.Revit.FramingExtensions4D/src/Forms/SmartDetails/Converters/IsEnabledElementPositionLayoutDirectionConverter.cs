/*
 * Decides whether the layout-direction option of an element position is enabled, using three bound
 * values: direction, location and connection type. Connection types that rule out a direction
 * disable the option. Every other outcome enables it, including a cast that fails.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Markup;

    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

    /// <summary>
    /// 2025.0.5
    /// Если выбрана опция 
    /// 1) Connection type = VirtualIntersectiontype,
    /// но с другой стороны может быть что угодно.
    /// 2) Расположение на конце Connection type = ByEnd
    /// Ничего не надо делать, но анчекед
    /// </summary>
    public class IsEnabledElementPositionLayoutDirectionConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                //Сразу, если пусто не заполнено, 
                if (values.Any(v => v == DependencyProperty.UnsetValue))
                {
                    return false;
                }

                // The direction is cast, so a wrong type lands in the catch, but its value takes
                // no part in the decision.
                var dir = (ConnectionDirection)values[0];
                var loc = (Location)values[1];
                var cType = (ConnectionType)values[2];

                //Если virtual
                if (cType.IsVirtualIntersectionType() || 
                    cType == ConnectionType.VerticalConnections || 
                    cType == ConnectionType.HorizontalConnections ||
                    cType == ConnectionType.HorizontalRealIntersection)
                {
                    return false;
                }

                // Start, End and StartAndEnd return true here, and any other location reaches the
                // same true result below.
                if (loc == Location.End || loc == Location.Start || loc == Location.StartAndEnd)
                {
                    return true;
                }
            }
            catch
            {
                // ignored
            }

            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
