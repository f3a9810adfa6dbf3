/*
 * Enables a placement-type control only for line-based SDRule values, or only for other rules when
 * the parameter is "Negate", and serves as its own XAML markup extension. As a side effect it
 * gives a vertical placement type to line-based rules whose X-axis sides include a full start-end
 * side.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
	/// <summary>
	/// Set link not on line based rule
	/// </summary>
	public class LineBasedPlacementTypeEnabledConverter : MarkupExtension, IMultiValueConverter
	{
		public override object ProvideValue(IServiceProvider serviceProvider) => this;

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				if (values.Length > 0 && values[0] is SDRule collection)
				{
					if (collection.IsLineBasedRule())
					{
						// Such rules always return false, even with "Negate", after an undefined
						// placement type is replaced by Vertical.
						if (collection.XAxis.Sides.PlacementSides.Any(x => x.IsStartEndFull()))
						{
							if (collection.DetailSettings.LineElementPlacementType == LineBasedElementPlacementType.NotDefined)
							{
								collection.DetailSettings.LineElementPlacementType = LineBasedElementPlacementType.Vertical;
							}

							return false;
						}
					}

					return parameter != null && parameter.ToString().Equals("Negate", StringComparison.OrdinalIgnoreCase)
						? !collection.IsLineBasedRule()
						: collection.IsLineBasedRule();

				}
			}
			catch
			{
			}

			// Also the result for a missing or non-SDRule first value and for any exception.
			return false;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
