/*
 * Provides view-list filters for binding-driven pickers, each a one-way multi-value converter
 * usable inline in XAML. MultiViewTemplates picks a filter from the RevitAssemblyViewType in the
 * second value. Schedules are narrowed by template status and by single versus multi-category
 * definition, legends and sheets by their type, and sheets optionally by a configuration name in
 * the third value. Every other type keeps only views that are none of those. The two schedule
 * classes apply just the single-category or the multi-category part. On failure or unusable input
 * the first value passes through unfiltered.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

using Autodesk.Revit.DB;
/// <summary>
/// MultiValueConverter that filters Views based on the allowed Viewtype....
/// MultiValueConverter, Datasource:  `Views`, `AssemblyView`/`TemplateType'  =>Sheets/Schedule/None
/// </summary>
public class MultiViewTemplates : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {

            if (values.Length > 1)
            {
                // The list is copied, so RemoveAll does not change the bound source. Entries with
                // no element survive every filter in this method.
                List<ElementAndIdAndName> views = ((List<ElementAndIdAndName>)values[0]).ToList();
                if (values[1] is RevitAssemblyViewType)
                {
                    RevitAssemblyViewType assemblyViewType = (RevitAssemblyViewType)values[1];
                    if (assemblyViewType.IsSchedule())
                    {
                        views.RemoveAll(x => x.Elem != null && !(x.Elem is ViewSchedule));
                        // Schedules default to instances, meaning non-templates. The fourth value
                        // can select another template type only while
                        // ScheduleTemplateSetterFactory.UseScheduleViewTemplatesForOtherTools is
                        // set and at least four values arrive.
                        var templateType = ScheduleViewTemplateType.ScheduleInstance;
                        if (ScheduleTemplateSetterFactory.UseScheduleViewTemplatesForOtherTools && (values?.Length > 3))
                        {
                            if (values[3] is ScheduleViewTemplateType)
                                templateType = (ScheduleViewTemplateType)values[3];
                        }
                        // ScheduleInstance keeps only non-template schedules; any other template
                        // type keeps only template schedules.
                        if (templateType == ScheduleViewTemplateType.ScheduleInstance)
                        {
                            views.RemoveAll(x => x.Elem != null && ((x.Elem as View)?.IsTemplate == true));
                        }
                        else
                        {
                            views.RemoveAll(x => x.Elem != null && ((x.Elem as View)?.IsTemplate == false));
                        }
                        // A schedule whose definition category id is invalid is treated as
                        // multi-category. SingleCategorySchedule drops those schedules, while
                        // every other schedule type keeps only them.
                        if (assemblyViewType == RevitAssemblyViewType.SingleCategorySchedule)
                        {
                            views.RemoveAll(x => x.Elem != null && (x.Elem as ViewSchedule).Definition.CategoryId == ElementId.InvalidElementId);
                        }
                        else
                        {
                            views.RemoveAll(x => x.Elem != null && (x.Elem as ViewSchedule).Definition.CategoryId != ElementId.InvalidElementId);
                        }
                        return views.ToArray();
                    }
                    else if (assemblyViewType == RevitAssemblyViewType.Legend)
                    {
                        views.RemoveAll(x => x.Elem != null && !((x.Elem as View).ViewType == ViewType.Legend));
                        return views.ToArray();
                    }
                    else if (assemblyViewType == RevitAssemblyViewType.Sheet)
                    {
                        views.RemoveAll(x => x.Elem != null && !(x.Elem is ViewSheet));
                        // The configuration filter is optional; without a string third value, all
                        // sheets are returned.
                        if (values.Length > 2 && values[2] is string)
                        {
                            string sheetConfigName = values[2].ToString();
                            // Entries with an invalid id or no additional data stay; the rest must
                            // carry exactly this configuration name.
                            views.RemoveAll(x => x.ElementID != ElementId.InvalidElementId && x.AditionalData != null && x.AditionalData != sheetConfigName);
                            return views.ToArray();
                        }
                        else
                        {
                            return views.ToArray();
                        }
                    }
                    else
                    {
                        // Any other view type keeps ordinary views: schedules, sheets and legends
                        // are all removed.
                        views.RemoveAll(x => x.Elem != null && ((x.Elem is ViewSchedule) || (x.Elem is ViewSheet) || (x.Elem as View).ViewType == ViewType.Legend));
                        return views.ToArray();
                    }

                }
            }
        }
        catch { }
        return values?.FirstOrDefault();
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

/// <summary>
/// Keeps entries without an element plus schedules with a valid definition category id, the
/// single-category ones. At least two binding values are required.
/// </summary>
public class MultiScheduleSinglTemplates : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {

            if (values.Length > 1)
            {
                List<ElementAndIdAndName> views = ((List<ElementAndIdAndName>)values[0]).ToList();
                string assemblyType = values[1].ToString();
                // A non-schedule element makes the as-cast null and throws, and a null second
                // value throws at ToString. Either way the first value is returned unfiltered.
                views.RemoveAll(x => x.Elem != null && (x.Elem as ViewSchedule).Definition.CategoryId == ElementId.InvalidElementId);
                return views.ToArray();
            }
        }
        catch { }
        if (values == null)
        {
            return null;
        }
        return values.FirstOrDefault();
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

/// <summary>
/// Counterpart of MultiScheduleSinglTemplates: keeps entries without an element plus schedules
/// whose definition category id is invalid, the multi-category ones.
/// </summary>
public class MultiScheduleMultiTemplates : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            if (values.Length > 1)
            {
                List<ElementAndIdAndName> views = ((List<ElementAndIdAndName>)values[0]).ToList();
                string assemblyType = values[1].ToString();
                views.RemoveAll(x => x.Elem != null && (x.Elem as ViewSchedule).Definition.CategoryId != ElementId.InvalidElementId);
                return views.ToArray();
            }
        }
        catch { }
        if (values == null)
        {
            return null;
        }
        return values.FirstOrDefault();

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
