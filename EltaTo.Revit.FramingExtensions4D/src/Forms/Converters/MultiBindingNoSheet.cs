/*
 * Narrows the assembly view-type choices bound as the first value by the current view type bound
 * as the second, for a one-way multi-binding that is its own XAML markup extension.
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
    public class MultiBindingNoSheet : MarkupExtension, IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                List<EnumerationMember> members = (values[0] as EnumerationMember[]).ToList();
                if (values.Count() > 1 && values[1] is RevitAssemblyViewType)
                {
                    // Sheet stays only when the current value is already Sheet, while schedule
                    // types are always dropped here.
                    if ((RevitAssemblyViewType)values[1] != RevitAssemblyViewType.Sheet)
                    {
                        members.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.Sheet);
                    }
                    members.RemoveAll(x => ((RevitAssemblyViewType)x.Value).IsSchedule());
                }
                return members
                .ToArray();

            }
            catch
            {
            }

            // A missing or wrong-typed first value throws in ToList or the cast and returns the
            // first value unchanged.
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
