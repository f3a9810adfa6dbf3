/*
 * Filters and orders the view types offered in a dropdown, reading only the first binding value.
 * Convert works on a copied list, so the bound array is never changed, and any failure hands back
 * the input untouched. Only the forward direction is supported.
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
    /// <summary>
    /// Removes legend, sheet and several schedule view types, then sorts the rest by description so
    /// the dropdown order is alphabetical, not enum order.
    /// </summary>
    public class MultiBindingSmartViewsOrdered : MarkupExtension, IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // values[0] must be an EnumerationMember[] whose Values are RevitAssemblyViewType.
                // A null or other array type, or a bad cast in RemoveAll, throws and sends control
                // to the catch.
                List<EnumerationMember> members = (values[0] as EnumerationMember[]).ToList();
                members.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.Legend);
                members.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.ScheduleMaterialakeoff);
                members.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.SchedulePartList);
                members.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.SingleCategorySchedule);
                members.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.Sheet);
                

                // OrderBy is stable and uses the current culture's string comparison, so members
                // with equal descriptions keep their input order.
                return members
                       .OrderBy(x => x.Description)
                       .ToArray();

            }
            catch
            {
            }

            // On failure the original, unsorted and unfiltered list is returned.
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
