/*
 * Multi-value WPF converter that colours a tab header from a state enum. The first bound value
 * picks one of four theme header resources. A second value is passed through when the state is not
 * one of those four. Otherwise the BackgroundBlack1 theme resource is returned. As a
 * MarkupExtension it can be written inline in XAML and returns itself.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Wpf.Styles;

namespace EltaTo.CommonControls.UI.TreeConfiguration.Converters;

public class EnumToHeaderColorConverter : MarkupExtension, IMultiValueConverter
{
	public EnumToHeaderColorConverter()
	{
	}

	public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		try
		{
			object headerState = values[0];
			if (headerState.GetType().IsEnum)
			{
				// The match is by member name, so an enum of another type whose value name equals
				// a member here maps too; a name with no match throws and ends at
				// BackgroundBlack1.
				switch ((CustomTabControlHeaderColor)Enum.Parse(typeof(CustomTabControlHeaderColor), headerState.ToString()))
				{
				case CustomTabControlHeaderColor.Empty:
					return Theme.GetResource(ThemeResourceKey.HeaderColorEmpty);
				case CustomTabControlHeaderColor.Ready:
					return Theme.GetResource(ThemeResourceKey.HeaderColorReady);
				case CustomTabControlHeaderColor.Set:
					return Theme.GetResource(ThemeResourceKey.HeaderColorSet);
				case CustomTabControlHeaderColor.NewItem:
					return Theme.GetResource(ThemeResourceKey.HeaderColorNewItem);
				}
			}
			// Reached for non-enum values, so the second binding value serves as the fallback
			// colour.
			if (values.Length > 1)
			{
				return values[1];
			}
		}
		catch
		{
		}
		return Theme.GetResource(ThemeResourceKey.BackgroundBlack1);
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
