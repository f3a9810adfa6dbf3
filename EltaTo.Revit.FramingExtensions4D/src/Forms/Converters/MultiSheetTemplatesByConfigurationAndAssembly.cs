/*
 * Filters a view list for a sheet picker in up to three steps, applied in order to one copied
 * list. First it keeps only sheets. If a string arrives third, it keeps sheets tagged with that
 * configuration name. If an assembly config collection arrives fourth, it keeps sheets of the
 * assembly that owns the main sheet's template. Any view type other than Sheet, or a failure in
 * the outer block, returns the first binding value unfiltered. Because the steps share one list,
 * the assembly lookup only finds sheets that survived the earlier steps.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

using Autodesk.Revit.DB;

/// <summary>
/// MultiValueConverter that filters Views that are used based on the allowed ViewType, Assembly and Sheet configuration...
/// 1:MultiValueConverterAndViews, 2:AssemblyView/TemplateType, 3:SheetConfig(Optional. Only applied when TemplateType is sheet), 4:AssemblyConfigs(Optional. Only applied when TemplateType is sheet)
/// </summary>
public class MultiSheetTemplatesByConfigurationAndAssembly : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            if (values.Length > 1)
            {
                List<ElementAndIdAndName> views = ((List<ElementAndIdAndName>)values[0]).ToList();
                if (values[1] is RevitAssemblyViewType viewType)
                {
                    if (viewType == RevitAssemblyViewType.Sheet)
                    {
                        // Entries without an element are kept. The later filters likewise spare
                        // entries with an invalid id or missing data.
                        views.RemoveAll(x => x.Elem != null && !(x.Elem is ViewSheet));
                        if (values.Length > 2 && values[2] is string)
                        {
                            string sheetConfigName = values[2].ToString();
                            // Same rule as the plain configuration filter: entries with an invalid
                            // id or no additional data stay, and others must carry exactly this
                            // name.
                            views.RemoveAll(x => x.ElementID != ElementId.InvalidElementId && x.AditionalData != null && x.AditionalData != sheetConfigName);
                        }
                        if (values.Length > 3 && values[3] is not null)
                        {
                            try
                            {
                                ObservableCollection<AssemblyViewConfigItem> configs = values[3] as ObservableCollection<AssemblyViewConfigItem>;
                                if (configs is not null)
                                {

                                    // Sheet config items whose template refers to a valid view
                                    // template id.
                                    var sheetsDist = configs
                                        .Where(x => (x is AssemblyViewSheetConfigItem))
                                        .Where(y => y.ViewTemplate != null)
                                        .Where(z => z.ViewTemplate.ViewTemplateId != ElementId.InvalidElementId);
                                    var sheetsCOnfigs = configs.Where(x => (x is AssemblyViewSheetConfigItem) && x.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView));
                                    // The assembly filter runs only when the number of sheet items
                                    // set to be created is not exactly one and at least one sheet
                                    // item has a usable template. For example, two created sheet
                                    // items with one templated run the filter, while exactly one
                                    // created item skips it.
                                    if (sheetsCOnfigs.Count() != 1 && sheetsDist.Count() != 0)
                                    {
                                        try
                                        {
                                            // The main sheet is the first Sheet-type config set to
                                            // be created whose template id is valid. If a config
                                            // reached here has a null ViewTemplate, the inner
                                            // catch swallows the error and no assembly filter is
                                            // applied.
                                            AssemblyViewConfigItem mainSheetItem = configs.FirstOrDefault(
                                            (x) => x.AssemblieViewType == RevitAssemblyViewType.Sheet
                                            && x.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView)
                                            && x.ViewTemplate.ViewTemplateId != ElementId.InvalidElementId
                                            );
                                            if (mainSheetItem is not null)
                                            {
                                                // The view whose element id equals the main sheet's
                                                // resolved template supplies the assembly name. If
                                                // no view matches, FirstOrDefault yields null, the
                                                // member access throws, and the inner catch leaves
                                                // the list as filtered so far.
                                                string assemblyName = views.FirstOrDefault(x => x.Elem != null && x.Elem.Id == mainSheetItem.ViewTemplate.GetViewTemplate(mainSheetItem.ViewTemplate._doc).Id).AssemblyName;
                                                // Entries with an invalid id or no assembly name are
                                                // kept; the rest must belong to that assembly.
                                                views.RemoveAll(x => x.ElementID != ElementId.InvalidElementId && x.AssemblyName != null && x.AssemblyName != assemblyName);
                                            }
                                        }
                                        catch
                                        {
                                        }

                                    }

                                }
                            }
                            catch
                            {
                            }
                        }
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
