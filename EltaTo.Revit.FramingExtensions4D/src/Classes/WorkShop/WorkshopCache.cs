/*
 * Cache keys under which workshop lists of view, schedule, legend and sheet templates, view types,
 * title block symbols and tags are stored; ScheduleTemplateConfigItem uses
 * AllScheduleViewTemplatesKey.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public static class WorkshopCache
{
    public static string AllViewTemplatesKey = "Workshop_AllViewTemplates";

    public static string AllScheduleViewTemplatesKey = "Workshop_AllScheduleViewTemplates";

    public static string AllLegendsViewTemplatesKey = "Workshop_AllLegendsViewTemplates";

    public static string AllSheetViewTemplatesKey = "Workshop_AllSheetViewTemplates";

    public static string AllViewTypesTemplatesKey = "Workshop_AllViewTypesTemplates";

    public static string AllTitleBlockSymbolsKey = "Workshop_AllTitleBlockSymbols";

    public static string AllTagTemplatesKey = "Workshop_AllTagTemplates";
}
