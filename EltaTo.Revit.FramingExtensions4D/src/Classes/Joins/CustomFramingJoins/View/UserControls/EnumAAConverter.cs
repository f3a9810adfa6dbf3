/*
 * Converts between a JoinItemAllignType value and an EnumerationMember wrapper that carries its
 * localized description, so a WPF binding can show the member while the source keeps the raw enum.
 * As a markup extension it can also be used inline in XAML.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class EnumAAConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            EnumerationMember enumerationMember = new();

            // Parses the value's string form; if value is null or does not parse, result keeps the
            // enum's default value instead of throwing.
            Enum.TryParse<JoinItemAllignType>(value?.ToString(), out var result);

            enumerationMember.Value = result;

            enumerationMember.Description = enumerationMember.Description
            = ((Enum)enumerationMember.Value).GetMultilanguageString();

            return enumerationMember;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
            => (JoinItemAllignType)(value as EnumerationMember)!.Value;

        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
