/*
 * Filters layout-direction options for a smart-detail rule: the first bound value is the member
 * array and the second the SDRule. A true/false converter parameter is passed through to
 * LayoutDirectionEnumUtils as the layout flag. Each member the utility allows for that rule and
 * flag is kept, and the kept ones come back as a new array in their original order.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Enums;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class LayoutDirectionFilter : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public LayoutDirectionFilter()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] != null && values[1] != null)
                {


                    // The parameter is read from its text, so XAML can pass True or False as a
                    // plain string; a null parameter throws here, and the conversion falls back.
                    bool isLayout = true; bool.TryParse(parameter.ToString(), out isLayout);

                    var members = values[0] as EnumerationMember[];

                    // A first value that is not an EnumerationMember array skips filtering and
                    // falls through to the fallback return.
                    if (members != null)
                    {

                        var list = members.ToList();
                        var returnList = new List<EnumerationMember>();

                        foreach (var value in list)
                        {
                            if (LayoutDirectionEnumUtils.IsLayoutDirectionAllowed((LayoutDirection)value.Value, values[1] as SDRule, isLayout))
                            {
                                returnList.Add(value);
                            }
                        }
                        return returnList.ToArray();
                    }



                }
            }
            catch
            {
            }

            // Fallback for null inputs, a non-array first value or any exception: the binding's
            // third value is returned as is.
            return values[2];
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
