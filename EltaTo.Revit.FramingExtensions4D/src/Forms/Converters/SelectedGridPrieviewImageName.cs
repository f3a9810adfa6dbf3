/*
 * Filters layout-direction options for a rule, always asking LayoutDirectionEnumUtils with the
 * layout flag set to true. Members come from the first bound value and the rule from the third.
 * Allowed members are returned as a new array in their original order; otherwise the first bound
 * value comes back unchanged.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Enums;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class SelectedGridPrieviewImageName : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public SelectedGridPrieviewImageName()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Only the first two values are checked for null; the rule is read from the third
                // with an as cast, so a value there that is not an SDRule reaches the check as
                // null.
                if (values[0] != null && values[1] != null)
                {
                    var list = (values[0] as EnumerationMember[]).ToList();
                    var returnList = new List<EnumerationMember>();

                    foreach (var value in list)
                    {
                        if (LayoutDirectionEnumUtils.IsLayoutDirectionAllowed((LayoutDirection)value.Value, values[2] as SDRule, true))
                        {
                            returnList.Add(value);
                        }


                    }
                    return returnList.ToArray();


                }
            }
            catch
            {
            }
            // A null values array throws inside the try and is swallowed, so this guard returns
            // null rather than calling FirstOrDefault on it.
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
