using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    /// Takes values[0] as the checked flag, values[1] as the join item and values[2] as its
    /// connection. When the flag is true but IsDiagonalSettingEnabledConverter rejects that item
    /// and connection, it clears the item's diagonal brace group settings and reports unchecked.
    /// </summary>
    public class IsDiagonalSettingCheckedConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if ((bool)values[0])
                {
                    if (!(bool)new IsDiagonalSettingEnabledConverter().Convert(new object[] { values[1], values[2] }, targetType, parameter, culture))
                    {
                        (values[1] as CustomJoinItemWithType).JoinItemDefinition.ClearDiagonalBraceGrouopSettings();
                        return false;
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Also reached when a cast throws, for example when values[0] is not a bool. The input
            // flag is then returned unchanged.
            return values[0];
        }

        /// <summary>
        /// Only the flag is written back. The item and connection slots receive null.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { value, null, null };
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
