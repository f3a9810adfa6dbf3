/*
 * Reduces a layout-direction option array to a fixed subset without consulting any rule. From the
 * member array bound as the first value, it keeps members whose value is the zero enum value,
 * Start, End or StartEnd, in their original order. Unlike LayoutDirectionFilter it needs no SDRule
 * and no second bound value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Enums;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class LayoutDirectionFilterSimple : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public LayoutDirectionFilterSimple()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] != null)
                {
                    bool isLayout = true; bool.TryParse(parameter.ToString(), out isLayout);


                    var list = (values[0] as EnumerationMember[]).ToList();
                    var returnList = new List<EnumerationMember>();

                    foreach (var value in list)
                    {
                        // Each member is guarded on its own, so one whose Value cannot be unboxed
                        // to LayoutDirection is skipped while the rest are still checked.
                        try
                        {
                            LayoutDirection? ld = (LayoutDirection)value.Value;
                            // The zero test keeps the enum's default member by its value rather
                            // than its name.
                            if ((int)ld == 0 || ld== LayoutDirection.End || ld == LayoutDirection.Start || ld == LayoutDirection.StartEnd)
                            {
                                returnList.Add(value);
                            }
                        }
                        catch
                        {
                        }



                    }
                    return returnList.ToArray();


                }
            }
            catch
            {
            }

            // Returned when the first value is null or an outer step throws, such as a first value
            // that is not an EnumerationMember array.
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
