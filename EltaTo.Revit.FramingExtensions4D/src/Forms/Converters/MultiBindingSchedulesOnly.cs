/*
 * Keeps only schedule view types from the EnumerationMember array bound as the first value,
 * filtering only when a RevitAssemblyViewType is bound as the second; without it the full list is
 * returned as a new array.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    // It will hide all typs that are not scheduels
    public class MultiBindingSchedulesOnly : MarkupExtension, IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                List<EnumerationMember> members = (values[0] as EnumerationMember[]).ToList();
           
                if (values.Count() > 1 && values[1] is RevitAssemblyViewType)
                {
                    // The second value gates the filter but its own value is not compared, so any
                    // view type gives the same schedules-only list.
                    members.RemoveAll(x => !((RevitAssemblyViewType)x.Value).IsSchedule());

                }
                return members.ToArray();
            }
            catch
            {
            }
            // A failed cast or conversion returns the first value unchanged.
            return values?.FirstOrDefault();

        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
