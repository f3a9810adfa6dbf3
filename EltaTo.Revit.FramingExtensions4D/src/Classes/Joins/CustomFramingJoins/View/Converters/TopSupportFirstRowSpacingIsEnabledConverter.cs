/*
 * Decides whether the first-row spacing input is enabled for a join item. It is disabled only when
 * the item sits at the default JoinItemPossition and the join identity is a top support. Every
 * other case, including any exception, leaves it enabled.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.Converters
{
    public class TopSupportFirstRowSpacingIsEnabledConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The index, the cast and the type checks all throw or fail safely: a short array
                // or a first value that is not a JoinItemPossition raises an exception, and the
                // catch below turns it into true.
                if (values[0] != null && values[1] != null && values[2] != null &&
                                           (JoinItemPossition)values[0] == default(JoinItemPossition) &&
                                           values[1] is CustomJoinTypeIdentity info)
                {
                    // A top-support identity returns false, which disables the control.
                    return !info.IsTopSupport();
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }
            
        }

        

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
