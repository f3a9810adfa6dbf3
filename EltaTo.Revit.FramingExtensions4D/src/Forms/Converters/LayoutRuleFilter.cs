/*
 * Adapts a multi-binding to the single-value LayoutRuleConverter. It builds a new converter from
 * two bound flags and the bound layout direction, then converts the first bound value with it.
 * Whether the direction is ByGravityPoint is passed as that converter's parameter. If any input is
 * missing or a step throws, the first bound value is returned unchanged.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class LayoutRuleFilter : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public LayoutRuleFilter()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {

                // UnsetValue is excluded because the direction is unboxed to LayoutDirection
                // below, which would throw on it.
                if (values[0] != null && values[1] != null && values[1] != System.Windows.DependencyProperty.UnsetValue
                   && values[2] != null && values[3]!=null
                   )
                {

                    var isByGravityPoint = (LayoutDirection)values[1] == LayoutDirection.ByGravityPoint;

                    // The third and fourth values are parsed from their text, so they must read
                    // True or False; anything else throws, and the first value is returned.
                    var converter = new SmartDetails.Converters.LayoutRuleConverter(bool.Parse(values[2].ToString()), bool.Parse(values[3].ToString()), (LayoutDirection)values[1]);
                    return converter.Convert(values[0], targetType, isByGravityPoint, culture);
                }
            }
            catch
            {
            }

            if (values == null) return null;

            return values.FirstOrDefault();
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException("Not implemented");
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
        #endregion
    }
}
