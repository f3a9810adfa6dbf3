/*
 * Prepares a smart details configuration for its tree window and builds the window's view model.
 * Each rule first gets a new category-search view model bound to its connection-type settings and
 * to the configuration's built-in category. Only then is the MEP tree window view model built over
 * the configuration, the filter settings, the weak tab callbacks and the modify flag.
 */
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    public static class DetailsConfigurationTreeWindowVMFactory
    {
        public static DetailsConfigurationTreeWindowVM Create(
            SmartDetailsConfiguration sas,
            FilterSmartDetailsTreeViewModel filterTreeViewSettings,
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab, bool isModifyCommand)
        {
            sas.Rules.ForEach(
                r => r.ConnTypeSettings.CategoriesVm =
                new Rules.SearchForCategoriesViewModel(r.ConnTypeSettings,
                sas.GetBuiltInCategoryOfConfiguration()));
            // The declared return type is the base view model, but this method always returns the
            // MEP subtype.
            return new MepDetailsConfigurationTreeWindowVm(sas, filterTreeViewSettings,
                addTabAction: addTabAction, removeTabAction: removeTabAction,
                canAddTab, canRemoveTab, isModifyCommand);
        }
    }
}
