/*
 * Looks up the Revit BuiltInCategory for a configuration's ElementCategory name through
 * SmartDetailSupportedCategories, and returns BuiltInCategory.INVALID for a null configuration.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

public static class SmartDetailsConfigurationExtensions
{
    public static BuiltInCategory GetBuiltInCategoryOfConfiguration(this SmartDetailsConfiguration configuration)
    {
        return configuration != null ? SmartDetailSupportedCategories.GetBuiltInCategoryFromName(configuration.ElementCategory) : BuiltInCategory.INVALID;
    }
}
