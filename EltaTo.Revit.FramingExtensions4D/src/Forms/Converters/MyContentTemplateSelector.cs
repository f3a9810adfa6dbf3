/*
 * Picks the WPF DataTemplate for a tab or panel item. String keys choose among named templates
 * assigned from XAML. Items derived from DoubleTabOpeningRuleParameterProviderBase get the
 * inner-tab template, and everything else gets DefaultTemplate.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters;

public class MyContentTemplateSelector : DataTemplateSelector
{
    #region Properties

    /// <summary>
    /// Each template property is assigned from XAML; one left unset makes the selector return null
    /// for its key.
    /// </summary>
    public DataTemplate AssemblyViewConfigTemplate { get; set; }

    public DataTemplate AssemblyViewConfigTemplateTruss { get; set; }

    public DataTemplate DefaultTemplate { get; set; }

    public DataTemplate DefaultInnerTabTemplate { get; set; }

    public DataTemplate AssemblySheetTemplate { get; set; }

    public DataTemplate CommonOptionsTemplate { get; set; }

    public DataTemplate AssemblyScheduleTemplate { get; set; }

    public DataTemplate AssemblyDetailViewsTemplate { get; set; }

    public DataTemplate WindowWidthTemplate { get; set; }

    #endregion

    #region Methods

    public override DataTemplate SelectTemplate(object item, DependencyObject container)

    {
        if (item is string val)

        {
            // Keys are matched exactly and case-sensitively; an unknown string falls through to
            // the checks below and ends with DefaultTemplate.
            switch (val)
            {
                case "ASSEMBLY_VIEWS":
                    return AssemblyViewConfigTemplate;

                case "ASSEMBLY_VIEW_TRUSS":
                    return AssemblyViewConfigTemplateTruss;

                case "ASSEMBLY_SHEET_VIEWS":
                    return AssemblySheetTemplate;

                case "COMMON_OPTIONS_VIEW":
                    return CommonOptionsTemplate;

                case "ASSEMBLY_DETAIL_VIEWS":
                    return AssemblyDetailViewsTemplate;
                case "ASSEMBLY_SCHEDULE_VIEWS":
                    return AssemblyScheduleTemplate;

                case "WINDOW_WIDTH":
                    return WindowWidthTemplate;
            }



        }

        // Checked after the string keys, so any instance of this base type or a subclass gets the
        // inner-tab template; null items reach DefaultTemplate.
        if (item is DoubleTabOpeningRuleParameterProviderBase)
        {
                return DefaultInnerTabTemplate;
        }
        return DefaultTemplate;
    }
    #endregion
}
