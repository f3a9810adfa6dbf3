/*
 * One-way WPF converter that turns a PositionBy value into the pack URI string of its illustration
 * image; ProvideValue returns the instance itself, so it can be used inline in XAML without a
 * resource entry.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Converters
{
    public class PositionByEnumToImage : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            PositionBy e;
            // Parses value.ToString(), so enum values and their name strings both work; e.g.
            // VerticalDistanceFromLevel yields the folder URI followed by
            // VerticalDistanceFromLevel.png.
            if (Enum.TryParse(value.ToString(), out e))
            {
                string uri = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component/Classes/Roof/Girders/Views/Resources/Images/";
                switch (e)
                {
                    case PositionBy.VerticalDistanceFromTopRidge:
                        return $"{uri}VerticalDistanceFromTopRidge.png";
                    case PositionBy.HorizontalDistanceFromTopRidge:
                        return $"{uri}HorizontalDistanceFromTopRidge.png";
                    case PositionBy.VerticalDistanceFromLevel:
                        return $"{uri}VerticalDistanceFromLevel.png";
                    case PositionBy.HorizontalDistanceFromElement:
                        return $"{uri}HorizontalDistanceFromElement.png";
                    default:
                        break;
                }
            }
            // Text that fails to parse, or a member without a case, yields an empty string,
            // whereas null input yields null.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back to the source is not supported.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }



    }
}
