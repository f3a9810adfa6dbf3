/*
 * Decides whether a connection-direction control is enabled from three bound values: the
 * direction, a Location and a ConnectionType, in that order. Only Convert is supported, and
 * binding back throws.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
	public class IsEnabledConnectionDirectionConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// A binding that has not resolved yet yields UnsetValue, so the control stays disabled
			// instead of failing in the casts below, which throw if a value has another type.
			if (values.Any(v => v == DependencyProperty.UnsetValue))
				return false;

			var connectionDirection = (ConnectionDirection)values[0];
			var location= (Location) values[1];
			var connectionType = (ConnectionType)values[2];

			if (location == Location.End ||  location == Location.Start  ||
				location == Location.StartAndEnd)
				return true;

			if (connectionType.IsVirtualIntersectionType() ||
				connectionType == ConnectionType.VerticalConnections ||
				connectionType == ConnectionType.HorizontalConnections||
				connectionType == ConnectionType.HorizontalRealIntersection)
				return false;

			return true;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
